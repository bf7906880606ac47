/*
 * Plays the play scene through the host's command lines and GameTest's helpers. The helpers load
 * the scene, step past its genuine-copy quit, find each wanted number by dragging faces under the
 * crosshair, and throw the object at a hole. The checks follow levels, the timer, lives, holes,
 * sounds, pause, mute, adverts and the highscores kept in PlayerPrefs across scene loads.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Picks, by clip name, one of the audio sources on the object that holds PlayController.
    /// </summary>
    static AudioSource Sound(string clip) => Find<PlayController>("Main Camera").GetComponents<AudioSource>().First(a => a.clip.name == clip);

    static bool InfoSays(string text) => new[] { "Info1", "Info2", "Info3" }.Any(i => Text(i) == text);

    [Fact]
    public void StartFromTheMenuBeginsLevelOne()
    {
        GameData.game_difficulty = 0;
        Load("mainmenu");
        Run("click Start", "wait 1");
        Assert.Equal("play", Engine.scene);
        GoOnBehindTheCheck();
        Run("frame");
        Assert.Equal("Level 1/" + LevelData.GetNumLevels(0), Text("Level"));
        Assert.Equal("Find " + LevelData.GetSequenceValue(1, 0), Text("NextInfo"));
        Assert.Equal("Find 1 quads!", Text("Quads"));
        // Level 1 asks for one number, and the easy cube gives 10 seconds for it, while the
        // polygon gives 18.
        Assert.StartsWith("Time left: 10.0s", Text("TimeLeft"));
        Assert.True(Shown("Life1") && Shown("Life2") && Shown("Life3"));
        Assert.Equal(1, GameData.round);
        Run("wait 1");
        // A second in, the camera has moved to a height between 5 and 10.
        Assert.InRange(GameObject.Find("Main Camera").transform.position.y, 5, 10);

        Play(0, 1);
        Assert.StartsWith("Time left: 18.0s", Text("TimeLeft"));
    }

    [Fact]
    public void TapsOnTheWantedFacesFindTheCubesNumbers()
    {
        Play(0, 0);
        Transform cube = GameObject.Find("Cube").transform;
        Quaternion before = cube.rotation;
        Drag(180, 0);
        // A sideways drag turns the cube but finds nothing.
        Assert.NotEqual(before, cube.rotation);
        Assert.StartsWith("Find", Text("NextInfo"));

        int wanted = Wanted;
        string other = Enumerable.Range(1, 6).Select(n => n.ToString()).First(n => n != Face(wanted).name);
        while (Find<DetectorController>("Detector").current != other) Drag(0, 180);
        Run("down", "up");
        Assert.Equal("Find " + wanted, Text("NextInfo"));

        FindWanted();
        Assert.Equal("Shoot to " + wanted + ".", Text("NextInfo"));
        // A found number adds 3 seconds and shows the touch marker.
        Assert.True(InfoSays("+3 sec"));
        Assert.True(Find<Renderer>("TouchInfo").material.color.a > 0);

        PlayLevel();
        FindWanted();
        Run("frame");
        Assert.Equal("Find " + LevelData.GetSequenceValue(2, 1), Text("NextInfo"));
        // Level 2 asks for a second number after the first, counted as 1 of 2 found.
        Assert.Contains("Quads found: 1/2", Text("TimeLeft"));
    }

    [Fact]
    public void ThrowsIntoTheHolesCostOrWinTimeAndLives()
    {
        Play(2, 0);
        FindWanted();
        Run("frame 2");
        string[] holes = Enumerable.Range(0, 4).Select(i => Find<TextMesh>("Hole" + i).text).ToArray();
        Run("mouse 343 214", "down", "mouse 443 214", "up", "wait 1.2");
        Assert.Equal("Level 1/30", Text("Level"));
        // A straight swipe along x reaches no hole: the level stays and the cube is back at the
        // origin.
        Assert.Equal(Vector3.zero, GameObject.Find("Cube").transform.position);

        Shoot((Hole(Wanted) + 1) % 4);
        Assert.True(InfoSays("Thats wrong!"));
        Assert.Equal("Level 2/30", Text("Level"));
        // A wrong hole still moves to the next level but costs the first life.
        Assert.False(Shown("Life1"));

        FindAll();
        Assert.NotEqual(holes, Enumerable.Range(0, 4).Select(i => Find<TextMesh>("Hole" + i).text));
        Shoot(Hole(Wanted));
        // The right hole earns 3 seconds per number in the sequence, so a two-number level gives
        // +6 sec.
        Assert.True(InfoSays("Great!") && InfoSays("+" + LevelData.GetSequenceLength(2) * 3 + " sec"));
        Assert.Equal("Level 3/30", Text("Level"));

        PlayLevel();
        PlayLevel();
        Assert.Equal("Level 5/30", Text("Level"));
        // Two more right throws give the lost life back.
        Assert.True(Shown("Life1"));
    }

    [Fact]
    public void TheShapeIsFoundAndThrownOnThePolygon()
    {
        Play(0, 1);
        PlayLevel();
        Assert.True(InfoSays("Great!"));
        PlayLevel();
        // The easy polygon game has 12 levels.
        Assert.Equal("Level 3/12", Text("Level"));
        Assert.True(Shown("Life1"));
    }

    [Fact]
    public void RunningOutOfTimeCostsLives()
    {
        Play(0, 0);
        Run("wait 6");
        // With 4 of the 10 seconds left, the warning sound is louder than the play sound.
        Assert.True(Sound("piith-find-warning").volume > Sound("piith-find-play").volume);
        Run("wait 4");
        Assert.False(Shown("Life1"));
        Assert.True(InfoSays("time expired"));
        // At 10 seconds a life goes and the clock starts again from 10. Two more such expiries,
        // another 20 seconds, end the game.
        Assert.StartsWith("Time left: 9.", Text("TimeLeft"));
        Run("wait 20");
        Assert.True(Shown("GameOverMenu"));
    }

    [Fact]
    public void GameOverStoresTheBestLevelAndLeadsBack()
    {
        Play(0, 0);
        PlayLevel();
        Run("wait 40");
        Assert.True(Shown("GameOverMenu"));
        // Reaching level 2 and then timing out three times leaves only the game over sound
        // playing.
        Assert.Equal((false, false, true), (Sound("piith-find-play").isPlaying, Sound("piith-find-warning").isPlaying, Sound("piith-gameover").isPlaying));
        Assert.Equal("YOU REACHED LEVEL 2", Text("LevelInfo"));
        // The best level is kept under the easy cube key.
        Assert.Equal(2, PlayerPrefs.GetInt("HighscoreLevel_0_0"));

        Run("click PlayAgain", "frame");
        Assert.Equal("play", Engine.scene);
        GoOnBehindTheCheck();
        Run("wait 31", "key escape", "frame");
        Assert.Equal("mainmenu", Engine.scene);
        // Escape from the game over menu returns to the main menu with time at normal speed and
        // the settings stored.
        Assert.Equal(1, Time.timeScale);
        Assert.True(PlayerPrefs.HasKey("GameDifficulty"));
        Run("click Highscores", "frame");
        Assert.Equal("Highest level: 2 of 12", Text("EasyCube"));
    }

    [Fact]
    public void PassingTheLastLevelWins()
    {
        Play(0, 0);
        for (int level = 1; level <= 12; level++) PlayLevel();
        // Passing all 12 easy cube levels shows the win menu and records the game as completed.
        Assert.True(Shown("GameOverWinMenu"));
        Run("click Quit", "frame", "click Highscores", "frame");
        Assert.Equal("Completed! (12 levels)", Text("EasyCube"));
    }

    [Fact]
    public void PauseStopsTimeAndItsSlidersSetTheVolumes()
    {
        GameData.mute = true;
        Play(0, 0);
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Sound("piith-find-play").isPlaying);
        string time = Text("TimeLeft");
        Run("wait 1");
        // Pausing sets the time scale to 0, stops the music and freezes the clock.
        Assert.Equal(time, Text("TimeLeft"));
        // At 429 pixels high both sliders span x 370 to 574; effects at pointer y 166 to 187, music at y 68 to 89.
        Run("mouse 380 176", "down", "mouse 472 176", "up");
        // 472 is 102 of the slider's 204 pixels, so 0.5, and moving the slider clears mute.
        Assert.InRange(GameData.volume_fx, 0.49f, 0.51f);
        Assert.False(GameData.mute);
        Run("mouse 380 79", "down", "mouse 411 79", "up");
        // 411 is 41 of 204 pixels, about 0.2.
        Assert.InRange(GameData.volume_music, 0.19f, 0.21f);

        Run("click Continue", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(time, Text("TimeLeft"));
        Run("key escape", "frame");
        Assert.True(Shown("PauseMenu"));
        Run("key escape", "frame");
        // Escape opens and closes the pause menu, and EndGame leaves for the main menu at normal
        // speed.
        Assert.False(Shown("PauseMenu"));
        Run("click Pause", "click EndGame", "frame");
        Assert.Equal("mainmenu", Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MuteSilencesEverySound()
    {
        Play(0, 0);
        Run("click Mute");
        Assert.All(Find<PlayController>("Main Camera").GetComponents<AudioSource>(), a => Assert.True(a.mute));
        Assert.True(Shown("MutedIcon"));
        GameData.volume_fx = GameData.volume_music = 0.05f;
        Run("click Mute");
        Assert.All(Find<PlayController>("Main Camera").GetComponents<AudioSource>(), a => Assert.False(a.mute));
        // Unmuting while both volumes are 0.05 sets both back to 0.8.
        Assert.Equal((0.8f, 0.8f), (GameData.volume_fx, GameData.volume_music));
        Assert.False(Shown("MutedIcon"));
    }

    [Fact]
    public void AdvertsPauseTheThirdRoundAndAfterAGoodGame()
    {
        Play(0, 0);
        Assert.DoesNotContain("advert", output.ToString());
        GameData.round = 2;
        Play(0, 0);
        Run("wait 1");
        // The third round shows one advert within its first second, after which time runs at
        // normal speed and the clock reads 9.0 s.
        Assert.Single(output.ToString().Split('\n'), "advert shown");
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("Time left: 9.0s", Text("TimeLeft"));

        GameData.round = 0;
        GameData.last_high_level = 9;
        Play(0, 0);
        // After a previous best level of 9, the next game shows an advert too, even in its first
        // round.
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "advert shown"));
    }

    [Fact]
    public void DetectorNamesTheFaceUnderTheCrosshair()
    {
        Play(0, 0);
        DetectorController detector = Find<DetectorController>("Detector");
        string top = detector.current;
        Run("show");
        // The show command prints the face under the crosshair, and the detector follows the cube
        // as it turns.
        Assert.Contains("under the crosshair: " + top, output.ToString());
        Drag(0, 180);
        Assert.NotEqual(top, detector.current);
        Run("show");
        Assert.EndsWith("under the crosshair: " + detector.current, output.ToString().Trim());
    }

    [Fact]
    public void AFastFlingSlowsBy100PerSecondDownTo10()
    {
        PlayController play = Play(0, 0);
        FieldInfo speed = typeof(PlayController).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic);
        Run("mouse 343 214", "down", "mouse 543 214", "up");
        float[] speeds = new float[6];
        for (int i = 0; i < 6; i++)
        {
            speeds[i] = (float)speed.GetValue(play);
            Run("frame");
        }
        // Speed drops by 2 a frame from 18 to 10, then by only 0.1 in the next frame.
        Assert.Equal(new[] { 18f, 16f, 14f, 12f, 10f, 9.9f }, speeds.Select(s => (float)System.Math.Round(s, 2)));
    }

    [Fact]
    public void GameOverShowsTheStoredBestUnlessBeaten()
    {
        PlayerPrefs.SetInt("HighscoreLevel_0_0", 5);
        Play(0, 0);
        Run("wait 31");
        // A stored best of 5 beats level 1, so the menu shows it and leaves it stored.
        Assert.Equal("HIGHEST LEVEL: 5", Text("LevelInfo"));
        Assert.Equal(5, PlayerPrefs.GetInt("HighscoreLevel_0_0"));

        PlayerPrefs.SetInt("HighscoreLevel_0_0", 0);
        Play(0, 0);
        Run("wait 31");
        // With 0 stored, level 1 is the new best and is written back.
        Assert.Equal("YOU REACHED LEVEL 1", Text("LevelInfo"));
        Assert.Equal(1, PlayerPrefs.GetInt("HighscoreLevel_0_0"));
    }
}
