/*
 * Handles in-game menu buttons by type: PlayAgain saves settings and reloads the play scene, and
 * Quit and EndGame restore normal time, save and return to the main menu. Other types do nothing
 * on click.
 */
using UnityEngine;

public class PlayMenuButtons : MonoBehaviour {

    public enum PlayMenuButtonType { None, Pause, Continue, PlayAgain, Quit, EndGame };
    public PlayMenuButtonType type = PlayMenuButtonType.None;
	
    void Start()
    {
	}

    void Update()
    {
    }

    void OnMouseUp()
    {
        switch (type)
        {
            case PlayMenuButtonType.PlayAgain:
                GameData.SaveSettings();
                Application.LoadLevel("play");
                break;

            case PlayMenuButtonType.Quit:        
            case PlayMenuButtonType.EndGame:
                // timeScale is global and carries over into the loaded scene, so it is reset to 1
                // before returning to the menu; PlayAgain does not reset it.
                Time.timeScale = 1;
                GameData.SaveSettings();
                Application.LoadLevel("mainmenu");
                break;
            default:
                break;
        }
    }
}
