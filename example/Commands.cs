/*
 * Splits each typed line into a command word and the rest, sets the engine's input for that
 * command and steps frames, or prints what is visible and audible. Input must be set on Engine
 * before Frames runs, because Engine.Frame reads the key and the down and up flags and clears them
 * at the end of the frame. A missing argument or a number that does not parse is reported as
 * unreadable instead of stopping the loop.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>The typed commands. Each one that gives input runs one frame with it.</summary>
public static class Commands
{
    public static void Run(string line)
    {
        // Splitting into at most two parts keeps a name with spaces whole: "click Main Camera"
        // gives "click" and "Main Camera".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line does nothing and runs no frame.
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : string.Empty;
        // Numbers are parsed only by the commands that call this, with the invariant culture, so
        // "0.5" reads the same on every machine.
        float[] numbers() => arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        try
        {
            switch (words[0])
            {
                // Seconds become whole frames of Engine.step: "wait 0.5" is 0.5 / 0.02 = 25
                // frames.
                case "wait": Frames((int)Math.Round(numbers()[0] / Engine.step)); break;
                // With no argument one frame runs; "frame 2.9" truncates to 2, and zero or a
                // negative count runs none.
                case "frame": Frames(arg == string.Empty ? 1 : (int)numbers()[0]); break;
                case "click":
                    // When no active object has that name, nothing is queued and no frame runs.
                    if (Engine.Click(arg)) Frames(1);
                    else Engine.output.WriteLine("no active object " + arg);
                    break;
                case "key": Engine.Key(arg); Frames(1); break;
                // Fewer than two numbers index past the array and land in the catch below.
                case "mouse": float[] point = numbers(); Engine.Point(point[0], point[1]); Frames(1); break;
                case "down": Engine.Press(); Frames(1); break;
                case "up": Engine.Release(); Frames(1); break;
                case "screen": float[] size = numbers(); Engine.Resize((int)size[0], (int)size[1]); Frames(1); break;
                case "show": Show(); break;
                // Any unknown word prints the list of commands.
                default: Engine.output.WriteLine("commands: wait S, frame [N], click NAME, key escape, mouse X Y, down, up, screen W H, show"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // Only parse and missing-argument errors are caught here; any other exception
            // propagates to the caller.
            Engine.output.WriteLine("cannot read: " + line);
        }
    }

    /// <summary>The host stops at the end of the frame that asked to quit.</summary>
    static void Frames(int count)
    {
        // Stops early once a frame has set quit, so the remaining count is not run.
        for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>What a player would see and hear.</summary>
    static void Show()
    {
        var o = Engine.output;
        o.WriteLine($"scene {Engine.scene}, screen {Screen.width}x{Screen.height}");
        foreach (GUIText t in Engine.Active<GUIText>())
            o.WriteLine($"text {t.gameObject.name}: " + (t.color.a <= 0 ? "(hidden)" : t.text));
        foreach (TextMesh t in Engine.Active<TextMesh>())
            o.WriteLine($"text {t.gameObject.name}: {t.text}");
        foreach (GUITexture t in Engine.Active<GUITexture>())
            o.WriteLine($"image {t.gameObject.name}");
        foreach (AudioSource a in Engine.Active<AudioSource>().Where(a => a.isPlaying))
            o.WriteLine($"sound {a.clip.name}: volume {a.volume:0.00}" + (a.mute ? ", muted" : string.Empty));
        foreach (var (r, value) in Engine.sliders)
            o.WriteLine($"slider x {r.x:0} to {r.x + r.width:0}, y {Screen.height - r.y - r.height:0} to {Screen.height - r.y:0}: {value:0.00}");
        foreach (Renderer r in Engine.Active<Renderer>())
            o.WriteLine($"{r.gameObject.name}: " + string.Join(", ", r.materials.Select(m => m.name + " " + (m.mainTexture ? m.mainTexture.name : "-"))));
        Camera camera = Camera.main;
        RaycastHit hit = new RaycastHit();
        // The ray goes through the screen centre, where the crosshair sits. With no main camera,
        // nothing is cast, and trigger boxes are passed through.
        bool seen = camera && Physics.Raycast(camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit);
        o.WriteLine("under the crosshair: " + (seen ? hit.collider.gameObject.name : "nothing"));
    }
}
