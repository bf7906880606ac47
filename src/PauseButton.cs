/*
 * On click, sends SetPause to the receiver object if one is assigned.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	public GameObject receiver;
	
	void OnMouseUp()
	{
        if (receiver) receiver.SendMessage("SetPause");
	}
}
