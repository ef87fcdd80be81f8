// Stand-in for the Unity engine (UnityEngine, Unity 4 API): not Unity, only the members that
// the game's scripts call, each doing its plain work, so that the scripts build and run here.
// The player loop that Unity runs is in player_loop.cs beside this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        /// <summary>
        /// Takes only GameObjects, and a component passed here throws InvalidCastException. The
        /// object also goes at once, while Unity's Destroy accepts components and waits until the
        /// end of the frame.
        /// </summary>
        public static void Destroy(Object o) { player_loop.destroy((GameObject)o); }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Returns components only, so asking for GameObject gives an empty array, unlike
            // Unity.
            return player_loop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
        }

        public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).clone(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            player_loop.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        /// <summary>
        /// Matches a whole name only, whereas Unity's Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) { return player_loop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
        public static GameObject FindWithTag(string tag) { return player_loop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }

        internal GameObject clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { active = active, tag = tag };
            copy.components.Clear();
            foreach (Component c in components)
            {
                Component cc = c.copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                if (cc is Transform t) { copy.transform = t; t.children = new List<Transform>(); }
            }
            copy.transform.parent = parent;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        internal virtual Component copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        Transform parent_transform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        /// <summary>
        /// Ignores parent rotation and scale, unlike Unity: the world position is the parent's
        /// position plus localPosition.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parent_transform; }
            set
            {
                Vector3 p = position;
                parent_transform?.children.Remove(this);
                parent_transform = value;
                value?.children.Add(this);
                position = p;
            }
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool loaded, started;

        public void StartCoroutine(IEnumerator routine) { player_loop.start_coroutine(this, routine); }
        public void InvokeRepeating(string method, float time, float repeat_rate) { player_loop.invoke_repeating(this, method, time, repeat_rate); }
        public static void print(object message) { Console.WriteLine(message); }
        internal override Component copy() { MonoBehaviour b = (MonoBehaviour)MemberwiseClone(); b.loaded = b.started = false; return b; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
        public override string ToString() { return "alpha " + color.a; }
    }
    public class TextMesh : Component { public string text = ""; }
    public class Collider : Component { }
    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }

        // a plain perspective camera looking down +z: x and y are 0.5 at the centre, z is the depth
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(0.5f + d.x / d.z, 0.5f + d.y / d.z, d.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return transform.position + new Vector3((v.x - 0.5f) * v.z, (v.y - 0.5f) * v.z, v.z);
        }
    }

    public struct Ray { }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        // the ray goes through the object that the host points at
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            // Ignores the ray and the distance and adds a Collider when the object has none. Any
            // active pointed object is hit, unlike Unity, which hits only colliders along the ray.
            GameObject go = player_loop.pointed;
            hit = new RaycastHit();
            if (!go || !go.activeInHierarchy) return false;
            hit.collider = go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
            return true;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>
        /// The button number is ignored, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return player_loop.frame_count == player_loop.down_frame; }
        public static bool GetMouseButtonUp(int button) { return player_loop.frame_count == player_loop.down_frame + 1; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
    }

    public struct Quaternion { public float x, y, z, w; }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp01(float t) { return Math.Clamp(t, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step here; Unity measures deltaTime each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("sound " + clip.name); }
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static void LoadLevel(string name) { Console.WriteLine("load level " + name); player_loop.next_level = name; }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and cleared by player_loop.reset, while Unity saves PlayerPrefs
        /// between runs.
        /// </summary>
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class NetworkPlayer { public string ipAddress = System.Net.IPAddress.Loopback.ToString(); }
    public static class Network { public static NetworkPlayer player = new NetworkPlayer(); }

    public class RPCAttribute : Attribute { }
    public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
}
