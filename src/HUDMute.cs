/*
 * On click, asks the receiver to toggle muting, sending UnMute when GameData.mute is set and Mute
 * otherwise; nothing happens without a receiver.
 */
using UnityEngine;

public class HUDMute : MonoBehaviour {

    public GameObject receiver;

    void OnMouseUp()
    {
        if (receiver) {
            if (GameData.mute)
                receiver.SendMessage("UnMute");
            else
                receiver.SendMessage("Mute");
        }
    }
}
