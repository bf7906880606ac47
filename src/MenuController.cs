/*
 * Drives one menu button whose behaviour depends on menutype: Start fades to black and loads the
 * play scene, Quit fades out and quits, possibly after an ad, GoTo swaps two panels, and URL opens
 * a web page. Clicks and the Escape key only set flags, and Update acts on them over later frames.
 * A pending ad suspends everything else; otherwise blinking, the end of the fade and the fade step
 * run in that order. The fader used by StartFadeout is looked up in Awake for Quit and Start only.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MenuController : MonoBehaviour 
{
    public enum MenuType { None, Quit, Start, GoTo, URL }
    public MenuType menutype = MenuType.None;
    public GameObject hide;
    public GameObject show;
    public bool blink;
    public bool back_master = false;

    private bool fadeout = false;
    private bool fadeoutend = false;
    private GameObject screenfaderObj;
    private GUITexture screenfader;
    private Color mycolor;
    private float blink_time = 0;
    private GUIText text;

    private bool ads;
    private bool allowquit;
    
    void Awake()
    {
        // The fader is found by its tag; other menutypes leave it unset and do not fade.
        if (menutype == MenuType.Quit || menutype == MenuType.Start)
        {            
            screenfaderObj = GameObject.FindGameObjectWithTag("ScreenFader");            
            screenfader = screenfaderObj.GetComponent<GUITexture>();
        }       
    }

	void Start () 
    {
        fadeout = false;
        fadeoutend = false;

        if (blink)
        {
            text = GetComponent<GUIText>();
            mycolor = text.color;
        }

        // Adds
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }


        // Quitting without an ad is allowed only after more than two rounds.
        if (menutype == MenuType.Quit)
        {
            if (GameData.round > 2)
                allowquit = true;
            else
                allowquit = false;
        }
	}

    /// <summary>
    /// Ad result callback, also called when no ad is ready: clears the ad request and permits
    /// quitting, whatever the ad result was.
    /// </summary>
    void Done()
    {
        ads = false;
        allowquit = true;
    }
	
	void Update () 
    {
        // While an ad is pending, every other behaviour of this button is suspended; the ad is
        // shown if the ads service is ready, else quitting is allowed without it.
        if (menutype == MenuType.Quit && ads && !allowquit)
        {
            if (Advertisement.isReady())
            {
                Debug.Log("ads");
                ShowOptions options = new ShowOptions();
                options.pause = true;
                // The callback calls Done whatever the result, so later frames leave the ad block
                // and the quit proceeds once the fade completes.
                options.resultCallback = result =>
                {                    
                    Done();         // load level
                };
                Advertisement.Show(null, options);
            }
            else
                Done();
            return;
        }

        if (blink)
        {
            // blink_time counts down and wraps up by 1 below zero, giving a one-second cycle: the
            // text shows while it is at or above 0.5 and is hidden below, half a second each.
            blink_time -= Time.deltaTime;
            if (blink_time < 0) blink_time++;

            if (blink_time < 0.5f)
                text.color = Color.clear;
            else
                text.color = mycolor;
        }

        switch (menutype)
        {
            case MenuType.Quit:
                {
                    // android exit back
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        if (!allowquit)
                            ads = true;
                        StartFadeout();
                    }
                }
                break;
        }
        

        // fadeoutend is checked before FadeOut runs, so the scene change or quit happens on the
        // frame after alpha passes 0.95.
        if (fadeoutend)
        {
            switch (menutype)
            {
                case MenuType.Start:
                    GameData.reload_highscore = true;
                    Application.LoadLevel("play");
                    break;

                case MenuType.Quit:
                    // Quits only once allowquit is set, either by the round count in Start or by
                    // Done after the ad.
                    if (allowquit) Application.Quit();
                    break;
            }
        }

        if (fadeout)
            FadeOut();

        // Escape on a back_master object swaps panels like a GoTo click, whatever the menutype.
        if (back_master)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                hide.SetActive(false);
                show.SetActive(true);
            }
        }
	}


    void OnMouseUp()
    {
        switch (menutype)
        {
            case MenuType.Quit:
            case MenuType.Start:
                if (!allowquit)
                    ads = true;
                StartFadeout();
                break;

            case MenuType.GoTo:
                hide.SetActive(false);
                show.SetActive(true);
                break;

            case MenuType.URL:
                Application.OpenURL("http://www.studio.example");
                break;
            default:
                break;
        }
    }

    void StartFadeout()
    {
        fadeout = true;

        Vector3 pos = screenfader.transform.position;
        // Moves the fader in front again, reversing the move to z = -1 that FadeIn makes.
        pos.z = 3;
        screenfader.transform.position = pos;
    }

    void FadeOut()
    {
        Color color = screenfader.color;
        // Alpha rises two units per second, so from clear it passes 0.95 after about half a
        // second.
        color.a += Time.deltaTime * 2;
        screenfader.color = color;
        if (screenfader.color.a > 0.95f)
            fadeoutend = true;
    }

    
}
