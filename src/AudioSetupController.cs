/*
 * Draws two sliders that edit the shared effects and music volumes in GameData, and applies the
 * music volume to the main camera's AudioSource every frame.
 */
using UnityEngine;

public class AudioSetupController : MonoBehaviour {

    public GUISkin guiskin;
    private float zoomfactor = 1f;
    private AudioSource music;
	
    void Start () {
        // Scales GUI sizes with screen height against 800 pixels, doubled; e.g. an 800-pixel-high
        // screen gives 2, so each slider is 380 by 40 pixels.
        zoomfactor = Screen.height / 800.0f * 2.0f;
        music = Camera.main.gameObject.GetComponent<AudioSource>();
	}
	
	void Update () {
        // music
        music.volume = GameData.volume_music;
	}

    void OnGUI()
    {
        int dimx = Screen.width / 2;
        int dimy = Screen.height / 2;

        // Slider
        guiskin.horizontalSlider.fixedHeight = (int)(12 * zoomfactor);
        guiskin.horizontalSliderThumb.fixedHeight = (int)(12 * zoomfactor);
        guiskin.horizontalSliderThumb.fixedWidth = (int)(12 * zoomfactor);
        GUI.skin = guiskin;
        GameData.volume_fx = GUI.HorizontalSlider(new Rect(dimx - 274 * zoomfactor, dimy - 22 * zoomfactor, 190 * zoomfactor, 20 * zoomfactor), GameData.volume_fx, 0.0f, 1.0f);
        GameData.volume_music = GUI.HorizontalSlider(new Rect(dimx + 53 * zoomfactor, dimy - 22 * zoomfactor, 190 * zoomfactor, 20 * zoomfactor), GameData.volume_music, 0.0f, 1.0f);
    }
}
