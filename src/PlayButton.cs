/*
 * Resumes the game by sending ResumeGame to the receiver on a click or when Escape is pressed.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

	public GameObject receiver;
	
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            receiver.SendMessage("ResumeGame");
        }
	}

    void OnMouseUp()
    {
        if (receiver) receiver.SendMessage("ResumeGame");
    }
}
