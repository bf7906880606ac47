using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with the game's statics as at launch, and a prefs file of its own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        File.Delete(prefs);
        PlayerPrefs.Open(prefs);
        Engine.output = output;
        Engine.quit = false;
        Engine.Resize(686, 429);
        Time.timeScale = 1;
        GameData.game_difficulty = 1;
        GameData.game_object = 0;
        GameData.volume_fx = GameData.volume_music = 0.8f;
        GameData.mute = false;
        GameData.reload_highscore = true;
        GameData.round = GameData.last_high_level = 0;
        UnityEngine.Advertisements.Advertisement.isSupported = true;
        Scenes.Register();
    }

    public void Dispose() => File.Delete(prefs);

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static string Text(string name) => Find<GUIText>(name).text;

    /// <summary>Loads the play scene; its genuine-copy check must ask to quit, and play goes on behind it.</summary>
    protected static PlayController Play(int difficulty = 0, int shape = 0)
    {
        GameData.game_difficulty = difficulty;
        GameData.game_object = shape;
        Load("play");
        GoOnBehindTheCheck();
        Run("frame");
        return Find<PlayController>("Main Camera");
    }

    /// <summary>The play scene's genuine-copy check must have asked to quit; the test goes on behind it.</summary>
    protected static void GoOnBehindTheCheck()
    {
        Assert.True(Engine.quit);
        Engine.quit = false;
    }

    /// <summary>The number asked for: "Find n" or "Shoot to n.".</summary>
    protected static int Wanted => int.Parse(Text("NextInfo").Split(' ').Last().TrimEnd('.'));

    /// <summary>The face whose number texture shows n.</summary>
    protected static GameObject Face(int n)
    {
        Renderer shape = Find<Renderer>(GameData.game_object == 0 ? "Cube" : "Polygon");
        Material m = shape.materials.First(m => m.mainTexture.name == n.ToString());
        return GameObject.Find(m.name.Split(' ')[0].Substring(1));
    }

    protected static void Drag(float dx, float dy)
    {
        Run("mouse 343 214", "down", $"mouse {343 + dx} {214 + dy}", "frame 2", "up");
    }

    /// <summary>Turns the wanted face up with one drag about x and one about z, then taps it.</summary>
    protected static void FindWanted()
    {
        Vector3 n = Face(Wanted).transform.position;
        if (Math.Abs(n.z) > 0.01f || n.y < 0) Drag(0, -2 * Degrees(n.z, n.y));
        n = Face(Wanted).transform.position;
        if (Math.Abs(n.x) > 0.01f) Drag(-2 * Degrees(n.x, n.y), 0);
        Run("down", "up");
    }

    static float Degrees(float a, float b) => (float)(Math.Atan2(a, b) * 180 / Math.PI);

    /// <summary>The hole that shows n, or -1.</summary>
    protected static int Hole(int n) => Enumerable.Range(0, 4).FirstOrDefault(i => Find<TextMesh>("Hole" + i).text == n + ".", -1);

    /// <summary>A diagonal swipe toward a hole (0: -x +z, 1: +x +z, 2: -x -z, 3: +x -z), then the flight.</summary>
    protected static void Shoot(int hole)
    {
        Run("mouse 343 214", "down", $"mouse {(hole % 2 == 0 ? 293 : 393)} {(hole < 2 ? 264 : 164)}", "up", "wait 1.2");
    }

    /// <summary>Finds every number of the level, until the holes show theirs.</summary>
    protected static void FindAll()
    {
        for (int i = 0; Text("NextInfo").StartsWith("Find"); i++)
        {
            Assert.True(i < 20, "the wanted face was not found");
            FindWanted();
        }
        Run("frame 2");
    }

    /// <summary>Finds every number of the level, then throws the object at the right hole or another.</summary>
    protected static void PlayLevel(bool right = true)
    {
        FindAll();
        int hole = Hole(Wanted);
        Shoot(right ? hole : (hole + 1) % 4);
    }
}
