/*
 * Fades a full-screen black GUITexture to clear at scene start and raises the scene music volume
 * in step with that fade, then moves the fader back to z = -1.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {

    public GameObject screenfader;
    public bool fadein;
    private GUITexture texture;
    private AudioSource music;
    private float audio_volume = 0.5f;

    void Awake()
    {
    }

	void Start () {
        texture = screenfader.GetComponent<GUITexture>();
        texture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        texture.color = Color.black;
        fadein = true;

        // Music
        music = GetComponent<AudioSource>();
        music.volume = 0;
        music.mute = GameData.mute;
        music.Play();
	}
	
	void Update () {
        
        if (fadein)
        {
            if (texture.color.a > 0.06f)
            {
                // Lerp with factor deltaTime*2 removes a share of the remaining alpha each frame,
                // so alpha only approaches zero; the 0.06 threshold snaps it to clear and ends the
                // fade.
                texture.color = Color.Lerp(texture.color, Color.clear, Time.deltaTime * 2f);                
            }
            else
            {
                texture.color = Color.clear;
                Vector3 pos = screenfader.transform.position;
                pos.z = -1;
                screenfader.transform.position = pos;
                fadein = false;
            }
        }

        // Music volume follows the fader's transparency: full black gives 0 and clear gives the
        // full GameData music volume, which still applies after the fade ends.
        music.volume = (1.0f - texture.color.a) * GameData.volume_music;
	}
}
