/*
 * Registers one builder per scene with Engine, which runs the builder when that scene loads. Each
 * builder creates objects with new GameObject, which adds them to the scene, and sets the fields
 * of their behaviours. The helpers build on one another: Obj makes a positioned object, Text and
 * Image add a screen text or picture plus a scaling component, and Button puts a behaviour on a
 * text named after its label. Menus and panels are built active and switched off at the end of the
 * builder. While Engine is building it runs no Awake, so the behaviours in hidden objects wake
 * only when they are first shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The three scenes, built in code: the objects, their components and the fields that Unity's
/// inspector would set. Texts and screen images stand at viewport positions (0 to 1).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names must match the ones passed to Application.LoadLevel. Registering a name again
    /// replaces its builder.
    /// </summary>
    public static void Register()
    {
        Engine.Register("splash", Splash);
        Engine.Register("mainmenu", MainMenu);
        Engine.Register("play", Play);
    }

    /// <summary>
    /// With no parent the object is top-level, and its local position is its world position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        // The position is set after parenting, so x, y and z are taken relative to the parent.
        if (parent) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// x and y are viewport fractions; size is the font size.
    /// </summary>
    static GameObject Text(string name, string text, GameObject parent, float x, float y, int size = 20)
    {
        GameObject o = Obj(name, parent, x, y);
        GUIText t = o.AddComponent<GUIText>();
        t.text = text;
        t.fontSize = size;
        o.AddComponent<GUITextScale>();
        return o;
    }

    /// <summary>A screen image; a full-screen one is not rescaled.</summary>
    static GameObject Image(string name, GameObject parent, float x, float y, float size = 32)
    {
        GameObject o = Obj(name, parent, x, y);
        // The inset is centred on the object: size 32 gives Rect(-16, -16, 32, 32). A size of 0
        // gives an empty inset and skips the scaling component.
        o.AddComponent<GUITexture>().pixelInset = new Rect(-size / 2, -size / 2, size, size);
        if (size > 0) o.AddComponent<GUITextureScale>();
        return o;
    }

    /// <summary>
    /// The label is also the object's name, which "click NAME" looks up. Several buttons share a
    /// name (Back, Quit), and GameObject.Find returns the first active one, so only the visible
    /// panel's button is found.
    /// </summary>
    static T Button<T>(string name, GameObject parent, float x, float y) where T : MonoBehaviour, new()
    {
        return Text(name, name, parent, x, y).AddComponent<T>();
    }

    static void Splash()
    {
        Image("Splash", null, 0, 0, 0).AddComponent<splash>();
    }

    static void MainMenu()
    {
        GameObject camera = Obj("Main Camera");
        // The tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().clip = new AudioClip { name = "menu-music" };
        GameObject fader = Image("ScreenFader", null, 0, 0, 0);
        fader.tag = "ScreenFader";
        camera.AddComponent<FadeIn>().screenfader = fader;

        GameObject main = Obj("Main");
        MenuController start = Button<MenuController>("Start", main, 0.5f, 0.7f);
        start.menutype = MenuController.MenuType.Start;
        start.blink = true;
        Button<MenuController>("Quit", main, 0.5f, 0.1f).menutype = MenuController.MenuType.Quit;
        Button<MenuController>("Website", main, 0.9f, 0.1f).menutype = MenuController.MenuType.URL;

        // Each panel's button in Main shows it; its Back, or Escape, shows Main again.
        GameObject Panel(string button, string name, float y)
        {
            // A panel is a top-level object, not a child of Main, so hiding Main with
            // SetActive(false) does not hide the panel.
            GameObject panel = Obj(name);
            MenuController go = Button<MenuController>(button, main, 0.5f, y);
            go.menutype = MenuController.MenuType.GoTo;
            go.hide = main;
            go.show = panel;
            MenuController back = Button<MenuController>("Back", panel, 0.1f, 0.1f);
            back.menutype = MenuController.MenuType.GoTo;
            back.hide = panel;
            back.show = main;
            back.back_master = true;
            return panel;
        }

        GameObject difficulty = Panel("Difficulty", "DifficultyMenu", 0.55f);
        string[] levels = { "Easy", "Normal", "Hard" };
        // Rows sit at y 0.7, 0.55 and 0.4. Casting i pairs the enum values 0, 1 and 2 with Easy,
        // Normal and Hard in that order, and each row gets an Accept image at x 0.35.
        for (int i = 0; i < 3; i++)
        {
            SetupDifficulty button = Button<SetupDifficulty>(levels[i], difficulty, 0.5f, 0.7f - i * 0.15f);
            button.type = (SetupDifficulty.DifficultyType)i;
            button.master = i == 0;
            Image("Accept " + levels[i], difficulty, 0.35f, 0.7f - i * 0.15f);
        }

        GameObject objects = Panel("Object", "ObjectMenu", 0.45f);
        GameObject accept_cube = Image("Accept Cube", objects, 0.3f, 0.5f);
        GameObject accept_polygon = Image("Accept Polygon", objects, 0.7f, 0.5f);
        // i 0 is Cube at x 0.3 and i 1 is Polygon at x 0.7. Both buttons share the same two Accept
        // images.
        for (int i = 0; i < 2; i++)
        {
            SelectObject button = Button<SelectObject>(i == 0 ? "Cube" : "Polygon", objects, i == 0 ? 0.3f : 0.7f, 0.6f);
            button.type = (SelectObject.ObjectType)i;
            button.master = i == 0;
            button.accept_cube = accept_cube;
            button.accept_polygon = accept_polygon;
        }

        GameObject audio = Panel("Audio", "AudioMenu", 0.35f);
        audio.AddComponent<AudioSetupController>().guiskin = new GUISkin();

        GameObject highscores = Panel("Highscores", "HighscoreMenu", 0.25f);
        HighscoreController scores = highscores.AddComponent<HighscoreController>();
        scores.e_c = Text("EasyCube", string.Empty, highscores, 0.3f, 0.7f);
        scores.e_p = Text("EasyPolygon", string.Empty, highscores, 0.7f, 0.7f);
        scores.n_c = Text("NormalCube", string.Empty, highscores, 0.3f, 0.5f);
        scores.n_p = Text("NormalPolygon", string.Empty, highscores, 0.7f, 0.5f);
        scores.h_c = Text("HardCube", string.Empty, highscores, 0.3f, 0.3f);
        scores.h_p = Text("HardPolygon", string.Empty, highscores, 0.7f, 0.3f);

        // Only the panels are hidden, so their opening buttons in Main stay active.
        foreach (GameObject panel in new[] { difficulty, objects, audio, highscores }) panel.SetActive(false);
    }

    static void Play()
    {
        AdditionalInfosController infos = Obj("AdditionalInfos").AddComponent<AdditionalInfosController>();
        // The three info texts stack down the right edge at y 0.6, 0.55 and 0.5.
        infos.infoObj = new[] { Text("Info1", string.Empty, null, 0.95f, 0.6f), Text("Info2", string.Empty, null, 0.95f, 0.55f), Text("Info3", string.Empty, null, 0.95f, 0.5f) };
        infos.objNumbers = Text("Numbers", "New numbers!", null, 0.5f, 0.75f);
        infos.objQuads = Text("Quads", string.Empty, null, 0.5f, 0.7f);

        // Looks straight down; its screen up is +z.
        GameObject camera = Obj("Main Camera", null, 0, 32, 0);
        camera.tag = "MainCamera";
        // A 90° turn about x sends forward (0, 0, 1) to (0, -1, 0), so from y 32 the camera looks
        // down at the shapes at the origin.
        camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        camera.AddComponent<Camera>();
        PlayController play = camera.AddComponent<PlayController>();
        play.additionalInfosObj = infos.gameObject;
        // The six sources are added in this order, and GetComponents returns them in the order
        // they were added.
        foreach (string clip in new[] { "piith-find-play", "piith-find-warning", "piith-gameover", "009844864-sfx-woosh-vinyl-tube-62-ear", "023167461-positive-game-sound-2", "025630403-wrong-guess-buzzer-effect" })
            camera.AddComponent<AudioSource>().clip = new AudioClip { name = clip };

        play.cube = Shape("Cube", false);
        play.polygon = Shape("Polygon", true);
        // Placed at the screen centre, the same point Commands' show casts its ray through.
        play.fadenkreuzObj = Image("Crosshair", null, 0.5f, 0.5f);
        play.TouchInfo = Obj("TouchInfo", null, 0, 1, 0);
        play.TouchInfo.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "touchinfo" } };
        play.NextInfoTxt = Text("NextInfo", string.Empty, null, 0.5f, 0.9f);
        play.LevelTxt = Text("Level", string.Empty, null, 0.05f, 0.95f);
        play.TimeLeftObj = Text("TimeLeft", string.Empty, null, 0.05f, 0.9f);
        play.holeNumberObj = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The holes sit at the four corners, 20 out in x and z. With x to the right on screen
            // and +z up, hole 0 is top-left, 1 top-right, 2 bottom-left and 3 bottom-right.
            play.holeNumberObj[i] = Obj("Hole" + i, null, i % 2 == 0 ? -20 : 20, 0, i < 2 ? 20 : -20);
            play.holeNumberObj[i].AddComponent<TextMesh>();
        }
        play.lifeObj = new[] { Image("Life1", null, 0.8f, 0.95f), Image("Life2", null, 0.85f, 0.95f), Image("Life3", null, 0.9f, 0.95f) };
        play.MutedIcon = Image("MutedIcon", null, 0.95f, 0.85f);
        Image("Pause", null, 0.95f, 0.05f).AddComponent<PauseButton>().receiver = camera;
        Image("Mute", null, 0.85f, 0.05f).AddComponent<HUDMute>().receiver = camera;
        // At y 0.5 the detector sits where the centre of a shape's upward axis face lands.
        // Engine.Triggers reports a face when its box centre falls inside this trigger.
        GameObject detector = Obj("Detector", null, 0, 0.5f, 0);
        Collider box = detector.AddComponent<Collider>();
        // The box is 0.2 wide, so a face counts only when its centre is within 0.1 of (0, 0.5, 0)
        // on each axis.
        box.size = new Vector3(0.2f, 0.2f, 0.2f);
        // As a trigger, it is skipped by Physics.Raycast and reported through OnTriggerEnter and
        // OnTriggerExit.
        box.isTrigger = true;
        detector.AddComponent<DetectorController>();

        play.GameOverMenu = Obj("GameOverMenu");
        play.gameover_levelinfo = Text("LevelInfo", string.Empty, play.GameOverMenu, 0.5f, 0.6f);
        play.gameover_success = Text("Success", string.Empty, play.GameOverMenu, 0.5f, 0.7f);
        play.GameOverWinMenu = Obj("GameOverWinMenu");
        // Both menus get buttons named PlayAgain and Quit. Find picks the first active one, so the
        // hidden menu's buttons are never matched.
        foreach (GameObject menu in new[] { play.GameOverMenu, play.GameOverWinMenu })
        {
            Button<PlayMenuButtons>("PlayAgain", menu, 0.3f, 0.3f).type = PlayMenuButtons.PlayMenuButtonType.PlayAgain;
            Button<PlayMenuButtons>("Quit", menu, 0.7f, 0.3f).type = PlayMenuButtons.PlayMenuButtonType.Quit;
        }
        play.MenuPause = Obj("PauseMenu");
        Button<PlayButton>("Continue", play.MenuPause, 0.3f, 0.2f).receiver = camera;
        Button<PlayMenuButtons>("EndGame", play.MenuPause, 0.7f, 0.2f).type = PlayMenuButtons.PlayMenuButtonType.EndGame;
        play.guiskin = new GUISkin();
        // They are hidden only after every field is set, so the behaviours in them wake when a
        // menu is first shown.
        foreach (GameObject menu in new[] { play.GameOverMenu, play.GameOverWinMenu, play.MenuPause }) menu.SetActive(false);
    }

    /// <summary>
    /// A shape at the origin with a thin box on each face 0.5 from its centre: the cube's faces face
    /// along the 6 axes; the polygon's, a rhombicuboctahedron's squares, also along the 12
    /// diagonals between two axes. Face n is named n and wears material mn.
    /// </summary>
    static GameObject Shape(string name, bool diagonals)
    {
        GameObject shape = Obj(name);
        List<Material> materials = new List<Material>();
        // The loop walks the 27 points with coordinates -1 to 1, x outermost. The cube's faces
        // come out in the order -x, -y, -z, +z, +y, +x, numbered 1 to 6.
        for (int x = -1; x <= 1; x++)
            for (int y = -1; y <= 1; y++)
                for (int z = -1; z <= 1; z++)
                {
                    // axes counts the non-zero coordinates. 1 gives the 6 axis faces and 2 the 12
                    // diagonal faces, which only the polygon keeps, for 6 or 18 faces in all.
                    int axes = Math.Abs(x) + Math.Abs(y) + Math.Abs(z);
                    if (axes == 0 || axes == 3 || (axes == 2 && !diagonals)) continue;
                    materials.Add(new Material { name = "m" + (materials.Count + 1) });
                    // The normal is scaled to unit length: (1, 1, 0) becomes (0.707, 0.707, 0), so
                    // every face sits 0.5 from the centre.
                    Vector3 normal = new Vector3(x, y, z) * (float)(1 / Math.Sqrt(axes));
                    GameObject face = Obj(materials.Count.ToString(), shape);
                    face.transform.localPosition = normal * 0.5f;
                    // Turns the face's up onto its normal.
                    face.transform.localRotation = Quaternion.Euler(new Vector3((float)(Math.Acos(normal.y) * 180 / Math.PI), (float)(Math.Atan2(normal.x, normal.z) * 180 / Math.PI), 0));
                    // The polygon's faces are smaller, 0.41 against 1, since it has three times as
                    // many faces at the same distance.
                    float side = diagonals ? 0.41f : 1;
                    // The box is thin in local y, which the rotation above has turned onto the
                    // normal, so it lies flat on the face.
                    face.AddComponent<Collider>().size = new Vector3(side, 0.02f, side);
                }
        // The materials are in face order, so index n-1 belongs to face n.
        shape.AddComponent<Renderer>().sharedMaterials = materials.ToArray();
        return shape;
    }
}
