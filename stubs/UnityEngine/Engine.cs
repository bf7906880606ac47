// Stand-in for the Unity engine, which is not rebuilt here: the host part. The start registers a
// builder for each scene, asks for one and steps frames with the input it sets, in Unity's order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed frame step, in seconds.</summary>
        public const float step = 0.02f;
        /// <summary>Where scene loads, Debug.Log lines, addresses, adverts and the quit are printed.</summary>
        public static TextWriter output = Console.Out;
        /// <summary>Set by Application.Quit; the host stops at the end of that frame.</summary>
        public static bool quit;
        public static string scene;
        /// <summary>The sliders OnGUI drew in the last frame, with their values.</summary>
        public static readonly List<(Rect rect, float value)> sliders = new List<(Rect, float)>();

        internal static List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
        static string next, click;
        static bool building;

        public static void Register(string name, Action build) => builders[name] = build;

        internal static void Load(string name)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("No scene is named " + name);
            next = name;
        }

        // The input of the next frame.
        public static void Key(string name) => Input.key = name;
        public static void Press() => Input.down = Input.held = true;
        public static void Release() { Input.up = true; Input.held = false; }
        public static void Point(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Resize(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>A click on a named active object; false when there is none.</summary>
        public static bool Click(string name)
        {
            click = GameObject.Find(name) != null ? name : null;
            return click != null;
        }

        public static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());

        public static void Frame()
        {
            if (next != null)
            {
                // The old scene's objects are dropped; statics stay.
                objects = new List<GameObject>();
                inside.Clear();
                building = true;
                builders[next]();
                building = false;
                scene = next;
                next = null;
                output.WriteLine("scene " + scene);
            }
            Wake();
            if (click != null)
            {
                GameObject clicked = GameObject.Find(click);
                click = null;
                foreach (string message in new[] { "OnMouseEnter", "OnMouseUp", "OnMouseExit" }) clicked?.SendMessage(message);
            }
            // One activated during this frame starts in the next.
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
            Send(behaviours, "Update");
            Send(behaviours, "LateUpdate");
            Triggers();
            sliders.Clear();
            Send(behaviours, "OnGUI");
            Input.key = null;
            Input.down = Input.up = false;
        }

        static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.gameObject.activeInHierarchy) b.Call(message);
        }

        /// <summary>Awake for each object that is active for the first time, all before any Start.</summary>
        internal static void Wake()
        {
            if (building) return;
            foreach (GameObject o in objects.ToList())
                if (!o.awake && o.activeInHierarchy)
                {
                    o.awake = true;
                    foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>()) b.Call("Awake");
                }
        }

        /// <summary>A trigger is entered when another active collider's centre comes into its box.</summary>
        static void Triggers()
        {
            List<Collider> colliders = Active<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in colliders.Where(c => c.isTrigger))
                foreach (Collider c in colliders)
                    if (c.gameObject != t.gameObject && t.Contains(c.worldCenter)) now.Add((t, c));
            foreach (var (t, c) in inside.Where(p => !now.Contains(p)).ToList())
                if (t.gameObject.activeInHierarchy) Message(t, "OnTriggerExit", c);
            foreach (var (t, c) in now.Where(p => !inside.Contains(p)).ToList()) Message(t, "OnTriggerEnter", c);
            inside = now;
        }

        static void Message(Collider trigger, string message, Collider other)
        {
            foreach (MonoBehaviour b in trigger.GetComponents<MonoBehaviour>()) b.Call(message, other);
        }
    }
}
