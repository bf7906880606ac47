/*
 * Fills six GUIText labels with the best level reached for each of three difficulties and two
 * variants, read from PlayerPrefs. The labels are reloaded whenever GameData.reload_highscore is
 * set.
 */
using UnityEngine;

public class HighscoreController : MonoBehaviour {

    public GameObject e_c;
    private GUIText e_c_txt;    
    public GameObject e_p;
    private GUIText e_p_txt;
    
    public GameObject n_c;
    private GUIText n_c_txt;
    public GameObject n_p;
    private GUIText n_p_txt;

    public GameObject h_c;
    private GUIText h_c_txt;
    public GameObject h_p;
    private GUIText h_p_txt;

	void Start () {
        e_c_txt = e_c.GetComponent<GUIText>();
        e_p_txt = e_p.GetComponent<GUIText>();

        n_c_txt = n_c.GetComponent<GUIText>();
        n_p_txt = n_p.GetComponent<GUIText>();

        h_c_txt = h_c.GetComponent<GUIText>();
        h_p_txt = h_p.GetComponent<GUIText>();

        LoadHighscore();
	}
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared inside LoadHighscore, so each request set by another component
        // triggers one reload.
        if (GameData.reload_highscore)
        {
            LoadHighscore();
        }
	}

    void LoadHighscore()
    {
        GameData.reload_highscore = false;
        // Keys follow HighscoreLevel_<difficulty>_<variant>, and each level count comes from
        // LevelData for the same difficulty index.
        e_c_txt.text = GetText("HighscoreLevel_0_0", LevelData.GetNumLevels(0));
        e_p_txt.text = GetText("HighscoreLevel_0_1", LevelData.GetNumLevels(0));
        n_c_txt.text = GetText("HighscoreLevel_1_0", LevelData.GetNumLevels(1));
        n_p_txt.text = GetText("HighscoreLevel_1_1", LevelData.GetNumLevels(1));
        h_c_txt.text = GetText("HighscoreLevel_2_0", LevelData.GetNumLevels(2));
        h_p_txt.text = GetText("HighscoreLevel_2_1", LevelData.GetNumLevels(2));
    }

    string GetText(string key, int max_level)
    {
        string ret = string.Empty;
        if (PlayerPrefs.HasKey(key))
        {
            // e.g. n = 7 with max_level 10 shows "Highest level: 7 of 10"; n of 10 or more
            // replaces it with "Completed! (10 levels)".
            int n = PlayerPrefs.GetInt(key);
            
            ret = "Highest level: " + n.ToString() + " of "+ max_level.ToString();

            if (n >= max_level)
                ret = "Completed! (" + max_level.ToString() + " levels)";
        }
        else
            ret = "No success recorded";

        return ret;
    }
}
