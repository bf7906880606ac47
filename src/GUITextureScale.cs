/*
 * Rescales this object's GUITexture pixel inset against a 686 by 429 reference resolution. Width
 * and height use separate factors, and the inset is recomputed only when the screen size changes.
 */
using UnityEngine;

public class GUITextureScale : MonoBehaviour {

    public bool debug_info;
    private Rect initial_pixelInset;
    private float current_screen_width;
    private float current_screen_height;
    private float default_screen_width = 686f;
    private float default_screen_height = 429f;
    private GUITexture guitexture;

    void Start()
    {
        guitexture = GetComponent<GUITexture>();
        // The inset captured in Start is the base for every rescale, so scaling never compounds
        // across resizes.
        initial_pixelInset = guitexture.pixelInset;
        current_screen_width = Screen.width;
        current_screen_height = Screen.height;
        UpdateTexture();
    }

    void Update()
    {
        if (current_screen_width != Screen.width || current_screen_height != Screen.height)
        {
            UpdateTexture();
        }
	}

    void UpdateTexture()
    {
        float fw =  Screen.width / default_screen_width;
        float fh =  Screen.height / default_screen_height;
        
        if (debug_info) Debug.Log("Current Develop width: " + Screen.width + "   Develop height: " + Screen.height + "  |  Code Develop width: " + default_screen_width + "   Develop height: " + default_screen_height + "  |  fw: " + fw + " fh: " + fh );
        Rect r = new Rect();
        // x and width scale by fw, y and height by fh; e.g. an inset of 10,10,100,50 on a 1372 by
        // 858 screen becomes 20,20,200,100, and a different aspect ratio stretches the texture.
        r.x = initial_pixelInset.x * fw;
        r.width = initial_pixelInset.width * fw;
        r.y = initial_pixelInset.y * fh;
        r.height = initial_pixelInset.height * fh;
        guitexture.pixelInset = r;
        current_screen_width = Screen.width;
        current_screen_height = Screen.height;
    }
}
