/*
 * Rescales this object's GUIText font size with screen height against a 429-pixel reference and
 * recomputes only when the screen size changes.
 */
using UnityEngine;

public class GUITextScale : MonoBehaviour {

    public bool debug_info;
    private int initial_font_size;
    private float current_screen_width;
    private float current_screen_height;
    private float default_screen_width = 686f;
    private float default_screen_height = 429f;
    private GUIText guitxt;

    void Start()
    {
        guitxt = GetComponent<GUIText>();
        initial_font_size = guitxt.fontSize;
        current_screen_width = Screen.width;
        current_screen_height = Screen.height;
        UpdateText();
    }

    void Update()
    {
        // The stored screen size is compared each frame, so UpdateText runs once per resize rather
        // than every frame.
        if (current_screen_width != Screen.width || current_screen_height != Screen.height)
        {
            UpdateText();
        }
	}

    void UpdateText()
    {
        float fh =  Screen.height / default_screen_height;
        
        if (debug_info) Debug.Log("Current Develop width: " + Screen.width + "   Develop height: " + Screen.height + "  |  Code Develop width: " + default_screen_width + "   Develop height: " + default_screen_height);
        // Only height counts; e.g. an initial size of 20 on an 858-pixel-high screen gives fh 2
        // and size 40, and the result is truncated to an int.
        guitxt.fontSize = (int)(initial_font_size * fh);
        current_screen_width = Screen.width;
        current_screen_height = Screen.height;
    }
}
