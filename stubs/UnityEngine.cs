// Stand-in for the Unity engine: only the members this project calls, behaving as Unity's do.
// The host (example/) builds the object tree, runs frames with Time.Frame and reads GameObject.Roots.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        public virtual string name { get { return m_name; } set { m_name = value; } }

        // Copies a GameObject's whole tree: same names and active flags, a new component of each type.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, which names the copy with a (Clone) suffix and copies each component's
            // field values, this stub keeps the name and adds freshly constructed components.
            // Fields such as Text.text, Button listeners or a behaviour's settings therefore start
            // at their defaults, and an original that is not a GameObject fails here.
            GameObject copy = Copy(original as GameObject);
            GameObject.Refresh(copy);
            return copy as T;
        }

        static GameObject Copy(GameObject source)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_activeSelf = source.activeSelf;
            foreach (Component c in source.m_components)
                if (!(c is Transform)) copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform.m_children)
                Copy(child.gameObject).transform.Link(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }

        // Itself first, then its active children, depth first.
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : class
        {
            foreach (Component c in t.gameObject.m_components)
                if (c is T) found.Add(c as T);
            foreach (Transform child in t.m_children)
                if (child.gameObject.activeSelf) Collect(child, found);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_awake;
        internal bool m_enabled;
        public static void print(object message) { Debug.Log(message); }

        // Unity finds its messages by name, public or not.
        internal void Call(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, null);
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            s_all.Add(this);
        }

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            Refresh(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Refresh(this);
            return component;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        internal Component GetComponent(Type type) { return m_components.Find(c => type.IsInstanceOfType(c)); }

        // The objects at the top of the scene.
        public static List<GameObject> Roots() { return s_all.FindAll(go => go.transform.parent == null); }

        // Calls Awake the first time a behaviour is active in the hierarchy, and OnEnable or OnDisable
        // each time that changes, for the object and its children.
        internal static void Refresh(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_enabled == active) continue;
                if (active && !mb.m_awake)
                {
                    mb.m_awake = true;
                    mb.Call("Awake");
                }
                mb.m_enabled = active;
                mb.Call(active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                Refresh(child.gameObject);
        }

        /// <summary>
        /// No Start is called in this stub, unlike Unity, which calls Start once before a
        /// behaviour's first Update.
        /// </summary>
        internal static void UpdateAll()
        {
            foreach (GameObject go in s_all.ToArray())
                foreach (Component c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_enabled) mb.Call("Update");
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Defaults to all zeros here, unlike Unity, where a new Transform's localRotation is
        /// Quaternion.identity.
        /// </summary>
        public Quaternion localRotation;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public void SetParent(Transform parent)
        {
            Link(parent);
            GameObject.Refresh(gameObject);
        }

        internal void Link(Transform parent)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null) parent.m_children.Add(this);
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        // Finds a child by its path of names, active or not.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.Find(child => child.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    }

    public struct Quaternion
    {
        public float w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object { public string text; }

    // Stands in for the sound device: playing prints the clip's name.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() { Debug.Log("play " + clip?.name); }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Plays nothing in this stub, whereas Unity's starts emitting particles.
        /// </summary>
        public void Play() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        // Reads Resources/<path>.* beside the assembly; null when there is no such file.
        public static T Load<T>(string path) where T : Object, new()
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
            if (files.Length == 0) return null;
            // Any file with the right name gives a new, empty T here, and only a TextAsset gets
            // content. Unity instead returns null when the asset at that path is not a T.
            T asset = new T();
            asset.name = name;
            if (asset is TextAsset text) text.text = File.ReadAllText(files[0]);
            return asset;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }

        // The host runs one frame: time moves on and each active behaviour gets Update.
        public static void Frame(float seconds)
        {
            time += seconds;
            GameObject.UpdateAll();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_listeners.Add(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in m_listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }

    public class Image : Component
    {
        public Sprite sprite;
        /// <summary>
        /// Does nothing here; in Unity it resizes the image to its sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Component
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
        public bool interactable = true;
    }

    public class GridLayoutGroup : Component { }
    public class HorizontalLayoutGroup : Component { }
}
