/*
 * Holds game-wide settings in static fields shared across scenes and persists difficulty, both
 * volumes and the object choice to PlayerPrefs.
 */
using UnityEngine;

public class GameData : MonoBehaviour {

    public static int game_difficulty = (int)SetupDifficulty.DifficultyType.normal;
    public static int game_object;
    public static float volume_fx = 0.8f;
    public static float volume_music = 0.8f;
    public static bool mute;
    public static bool reload_highscore = true;
    public static int round;
    public static int last_high_level;

    /// <summary>
    /// mute, round and the highscore fields are not written here, so they last only for the running
    /// session.
    /// </summary>
    public static void SaveSettings()
    {
        PlayerPrefs.SetInt("GameDifficulty", game_difficulty);
        PlayerPrefs.SetFloat("VolumeFX", volume_fx);
        PlayerPrefs.SetFloat("VolumeMusic", volume_music);
        PlayerPrefs.SetInt("GameObject", game_object);
    }

    /// <summary>
    /// Each key overwrites its field only if it exists, so missing keys keep the field
    /// initialisers.
    /// </summary>
    public static void LoadSettings()
    {
        if (PlayerPrefs.HasKey("GameDifficulty"))
            game_difficulty = PlayerPrefs.GetInt("GameDifficulty");

        if (PlayerPrefs.HasKey("VolumeFX"))
            volume_fx = PlayerPrefs.GetFloat("VolumeFX");

        if (PlayerPrefs.HasKey("VolumeMusic"))
            volume_music = PlayerPrefs.GetFloat("VolumeMusic");

        if (PlayerPrefs.HasKey("GameObject"))
            game_object = PlayerPrefs.GetInt("GameObject");

        // This method only sets mute to true and never clears it; both volumes below 0.1 turn it
        // on.
        if (volume_fx < 0.1f && volume_music < 0.1f)
            mute = true;
    }
}
