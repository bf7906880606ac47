/*
 * Keeps the name of the last collider that entered this trigger and clears it on any exit, so with
 * overlapping colliders a single exit clears the name.
 */
using UnityEngine;

public class DetectorController : MonoBehaviour {
    public string current = string.Empty;

	void Start () {
	}
	
	void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        current = other.gameObject.name;
    }

    void OnTriggerExit(Collider other)
    {
        current = string.Empty;
    }
}
