// Stand-in for the Unity engine, which is not rebuilt here: texts, screen images, renderers,
// materials, textures, sounds and the immediate-mode slider, as the game's scripts use them.
using System;
using System.Linq;

namespace UnityEngine
{
    public class GUIText : Component
    {
        public string text = string.Empty;
        public int fontSize;
        public Color color = Color.white;
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        Material[] instances;

        /// <summary>
        /// The first use gives this object its own copies, named "&lt;name&gt; (Instance)" as Unity does;
        /// later uses return the same copies.
        /// </summary>
        public Material[] materials => instances ??= sharedMaterials.Select(m =>
            new Material { name = m.name + " (Instance)", color = m.color, mainTexture = m.mainTexture }).ToArray();

        public Material material => materials[0];
    }

    public static class Resources
    {
        /// <summary>No art ships: a blank placeholder named after the last part of the path.</summary>
        public static Object Load(string path, Type systemTypeInstance) => new Texture2D { name = path.Substring(path.LastIndexOf('/') + 1) };
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUIStyle
    {
        public float fixedHeight, fixedWidth;
    }

    public class GUISkin : Object
    {
        public GUIStyle horizontalSlider = new GUIStyle();
        public GUIStyle horizontalSliderThumb = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin;

        /// <summary>
        /// While the mouse button is held inside the rect, the value follows the pointer's x. GUI
        /// rects count y from the top of the screen, the pointer from the bottom.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Vector3 p = Input.mousePosition;
            float y = Screen.height - p.y;
            if (Input.held && p.x >= position.x && p.x <= position.x + position.width && y >= position.y && y <= position.y + position.height)
                value = leftValue + (rightValue - leftValue) * (p.x - position.x) / position.width;
            Engine.sliders.Add((position, value));
            return value;
        }
    }
}
