/*
 * Drives the splash and main menu scenes through the host's command lines. It checks what they
 * leave in GameData, PlayerPrefs, the audio sources, the screen objects and the host's output.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashLoadsTheSettingsThenTheMenu()
    {
        PlayerPrefs.SetInt("GameDifficulty", 2);
        PlayerPrefs.SetInt("GameObject", 1);
        PlayerPrefs.SetFloat("VolumeFX", 0.05f);
        PlayerPrefs.SetFloat("VolumeMusic", 0.05f);
        Load("splash");
        // The splash copies the stored prefs into GameData, and with both volumes stored at 0.05,
        // mute comes out true.
        Assert.Equal((2, 1, 0.05f, true), (GameData.game_difficulty, GameData.game_object, GameData.volume_fx, GameData.mute));
        Run("wait 6");
        // The splash holds for more than 6 seconds and has moved on to the main menu by 7.
        Assert.Equal("splash", Engine.scene);
        Run("wait 1");
        Assert.Equal("mainmenu", Engine.scene);

        Load("splash");
        Run("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MainMenuFadesInBlinksAndGoesToPanels()
    {
        GameData.volume_music = 0.5f;
        Load("mainmenu");
        AudioSource music = Find<AudioSource>("Main Camera");
        Assert.True(music.isPlaying);
        // Music starts almost silent and rises to the set volume within 3 seconds, while the fader
        // clears.
        Assert.True(music.volume < 0.1f);
        Run("wait 3");
        Assert.Equal(0, Find<GUITexture>("ScreenFader").color.a);
        Assert.Equal(0.5f, music.volume);

        GUIText start = Find<GUIText>("Start");
        Run("frame 13");
        float a = start.color.a;
        Run("frame 25");
        // The Start text's alpha differs between the two frame counts, so it blinks.
        Assert.NotEqual(a, start.color.a);

        Run("click Highscores");
        Assert.False(Shown("Main"));
        Assert.True(Shown("HighscoreMenu"));
        Run("key escape");
        Assert.True(Shown("Main"));
        Assert.False(Shown("HighscoreMenu"));

        Run("click Website");
        Assert.Contains("open http://www.studio.example", output.ToString());
    }

    [Fact]
    public void DifficultyButtonsSetTheDifficulty()
    {
        Load("mainmenu");
        Run("click Difficulty", "frame 3");
        Assert.True(Shown("Accept Normal"));
        Run("click Hard", "frame");
        Assert.Equal(2, GameData.game_difficulty);
        Assert.Equal((false, false, true), (Shown("Accept Easy"), Shown("Accept Normal"), Shown("Accept Hard")));

        // OnMouseUp sent straight to Easy, not through a host click, leaves the hard setting as it
        // was.
        GameObject.Find("Easy").SendMessage("OnMouseUp");
        Assert.Equal(2, GameData.game_difficulty);
    }

    [Fact]
    public void ObjectButtonsSetTheObject()
    {
        Load("mainmenu");
        Run("click Object", "frame 3", "click Polygon", "frame");
        Assert.Equal(1, GameData.game_object);
        Assert.Equal((false, true), (Shown("Accept Cube"), Shown("Accept Polygon")));
    }

    [Fact]
    public void AudioSlidersSetTheVolumes()
    {
        Load("mainmenu");
        Run("wait 3", "click Audio", "frame");
        // At 429 pixels high the effects slider spans x 49 to 253, the music slider x 400 to 604,
        // both at pointer y 217 to 239.
        Run("mouse 420 228", "down", "mouse 502 228", "up", "frame");
        // 502 is 102 of the music slider's 204 pixels, half way, so the volume comes out near 0.5.
        Assert.InRange(GameData.volume_music, 0.49f, 0.51f);
        Assert.Equal(GameData.volume_music, Find<AudioSource>("Main Camera").volume);
        Run("mouse 100 228", "down", "mouse 70 228", "up");
        // 70 is 21 of the effects slider's 204 pixels, about a tenth.
        Assert.InRange(GameData.volume_fx, 0.09f, 0.11f);
    }

    [Fact]
    public void HighscoresShowTheStoredLevels()
    {
        PlayerPrefs.SetInt("HighscoreLevel_1_0", 4);
        PlayerPrefs.SetInt("HighscoreLevel_2_1", LevelData.GetNumLevels(2));
        Load("mainmenu");
        Run("click Highscores", "frame");
        Assert.Equal("No success recorded", Text("EasyCube"));
        // Keys are HighscoreLevel_ followed by difficulty, then object: 1_0 is normal with the
        // cube and 2_1 is hard with the polygon. A stored level equal to the level count reads as
        // completed.
        Assert.Equal("Highest level: 4 of " + LevelData.GetNumLevels(1), Text("NormalCube"));
        Assert.Equal("Completed! (" + LevelData.GetNumLevels(2) + " levels)", Text("HardPolygon"));
    }

    [Fact]
    public void QuitShowsAnAdvertInTheFirstTwoRounds()
    {
        Load("mainmenu");
        Run("wait 3", "click Quit", "frame 5");
        Assert.True(Find<GUITexture>("ScreenFader").color.a > 0);
        Run("wait 1");
        Assert.True(Engine.quit);
        // In the first rounds, Quit fades out, and after a second the advert is printed just
        // before quit.
        Assert.Contains("advert shown\nquit", output.ToString().Replace("\r", ""));

        Engine.quit = false;
        GameData.round = 3;
        Load("mainmenu");
        output.GetStringBuilder().Clear();
        // From round 3, Escape quits the same way without an advert, and no advert is shown where
        // adverts are unsupported either.
        Run("frame", "key escape", "wait 1");
        Assert.True(Engine.quit);
        Assert.DoesNotContain("advert", output.ToString());

        Engine.quit = false;
        GameData.round = 0;
        UnityEngine.Advertisements.Advertisement.isSupported = false;
        Load("mainmenu");
        Run("click Quit", "wait 1");
        Assert.True(Engine.quit);
        Assert.DoesNotContain("advert", output.ToString());
    }

    [Fact]
    public void TextsAndImagesFollowTheScreenSize()
    {
        Load("mainmenu");
        Run("frame", "click Difficulty", "frame");
        Run("screen 1372 858");
        Assert.Equal(40, Find<GUIText>("Hard").fontSize);
        // At twice the 686 by 429 screen the tests start with, the font and the image inset come
        // out at these sizes.
        Assert.Equal(new Rect(-32, -32, 64, 64), Find<GUITexture>("Accept Normal").pixelInset);
    }
}
