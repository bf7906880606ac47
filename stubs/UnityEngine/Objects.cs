// Stand-in for the Unity engine, which is not rebuilt here: objects, components, transforms, the
// camera, box colliders and the ray cast, as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>As in Unity, <c>if (obj)</c> is false for null.</summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool awake;
        bool active = true;

        /// <summary>The object joins the scene being built or played.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        /// <summary>Objects inside an inactive parent are inactive.</summary>
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>An object shown for the first time gets its Awake at once, as in Unity.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls the named method on each behaviour of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(methodName);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Messages are found by name, private ones included, as Unity does.</summary>
        internal void Call(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, args.Select(a => a.GetType()).ToArray(), null);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>A child keeps its local pose under its parent.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
    }

    public class Camera : Component
    {
        const float fieldOfView = 60;

        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>A ray from the camera through a screen point, in pixels from the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float half = Screen.height / 2f, t = (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Ray(transform.position, transform.rotation * new Vector3((p.x - Screen.width / 2f) / half * t, (p.y - half) / half * t, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A box: centre and size in its object's axes, turned with its object.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 worldCenter => transform.position + transform.rotation * center;

        Vector3 Local(Vector3 direction) => Quaternion.Inverse(transform.rotation) * direction;

        internal bool Contains(Vector3 p)
        {
            Vector3 l = Local(p - worldCenter);
            return Math.Abs(l.x) <= size.x / 2 && Math.Abs(l.y) <= size.y / 2 && Math.Abs(l.z) <= size.z / 2;
        }

        /// <summary>How far along the ray it meets the box, or -1 where it misses.</summary>
        internal float Hit(Ray ray)
        {
            Vector3 o = Local(ray.origin - worldCenter), d = Local(ray.direction);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : -1;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest box of an active object that the ray meets; triggers are passed through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Engine.Active<Collider>())
            {
                float d = c.isTrigger ? -1 : c.Hit(ray);
                if (d >= 0 && d < best)
                {
                    best = d;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }
}
