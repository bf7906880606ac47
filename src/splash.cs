/*
 * Fades a full-screen black overlay clear, waits until five seconds, then fades it back to black
 * and loads "mainmenu". Escape quits.
 */
using UnityEngine;

public class splash : MonoBehaviour {
	
	private GUITexture texture;
	private float time;
	
	private bool allow_fadeout = false;
	private float speed_in = 0.4f;
	private float speed_out = 0.6f;
	
	void Start () {
		texture = GetComponent<GUITexture>();
		texture.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		texture.color = Color.black;
		GameData.LoadSettings();
		time = 0;	
	}
	
	void Update () {
		Color color = texture.color;
		if (Input.GetKeyDown("escape"))
			Application.Quit();
		time = time +  Time.deltaTime;
		if (time < 5)
		{
			// At 0.4 per second the alpha drops from 1 to 0 in 2.5 seconds.
			color.a-= Time.deltaTime*speed_in;
			if (color.a < 0)
				color.a = 0;
		}
		else 
		{						
			if (allow_fadeout)
			{
				color.a+= Time.deltaTime*speed_out;
				if (color.a >= 0.98f)
				{
					color.a = 1f;
					Application.LoadLevel("mainmenu");
				}
			}
			else 
				allow_fadeout = true;
		}
		texture.color = color;			
	}
}
