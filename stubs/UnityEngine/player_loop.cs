// Stand-in for Unity's player loop and its WWW class: not Unity. The host (example/) drives it:
// frame() advances time by a fixed step, calls Main() and Start() once, Update() on active,
// enabled behaviours, then steps coroutines and InvokeRepeating; LoadLevel asks build_scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public static class player_loop
    {
        class routine { public MonoBehaviour owner; public IEnumerator body; public float wake; public int frame; }
        class invoke { public MonoBehaviour owner; public MethodInfo method; public float next, rate; }

        internal static List<GameObject> objects = new List<GameObject>();
        static List<routine> routines = new List<routine>();
        static List<invoke> invokes = new List<invoke>();
        internal static GameObject pointed;
        internal static int frame_count, down_frame = -10;
        internal static string next_level;
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        // builds the named scene's objects, as loading a scene file does in Unity
        public static Action<string> build_scene;

        public static IEnumerable<GameObject> all_objects { get { return objects; } }

        public static void reset()
        {
            foreach (GameObject o in objects.ToArray()) destroy(o);
            routines.Clear();
            invokes.Clear();
            PlayerPrefs.ints.Clear();
            next_level = null;
        }

        public static void load(string name)
        {
            foreach (GameObject o in objects.ToArray())
            {
                Transform root = o.transform;
                while (root.parent != null) root = root.parent;
                if (!root.gameObject.kept) destroy(o);
            }
            Application.loadedLevelName = name;
            build_scene(name);
        }

        internal static void destroy(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) destroy(child.gameObject);
        }

        public static void frame()
        {
            frame_count++;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in behaviours)
                if (!b.loaded) { b.loaded = true; call(b, "Main"); }
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && live(b)) { b.started = true; call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && live(b)) call(b, "Update");
            foreach (routine r in routines.ToArray())
                if (r.frame < frame_count && r.wake <= Time.time) step(r);
            foreach (invoke i in invokes.ToArray())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                else if (i.next <= Time.time) { i.next += i.rate; run(() => i.method.Invoke(i.owner, null)); }
            }
            if (frame_count == down_frame + 1) pointed = null;
            if (next_level != null) { string level = next_level; next_level = null; load(level); }
        }

        public static void run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) frame();
        }

        // the pointer goes over the object; the button goes down in one frame and up in the next
        public static void click(GameObject go)
        {
            pointed = go;
            down_frame = frame_count + 1;
            frame();
            frame();
        }

        static bool live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void call(MonoBehaviour b, string name)
        {
            MethodInfo m = b.GetType().GetMethod(name, all, Type.EmptyTypes);
            if (m != null) run(() => { if (m.Invoke(b, null) is IEnumerator e) start_coroutine(b, e); });
        }

        // an exception in a script is printed and the loop goes on, as in Unity
        static void run(Action a)
        {
            try { a(); }
            catch (Exception e) { Console.WriteLine(e is TargetInvocationException ? e.InnerException : e); }
        }

        internal static void start_coroutine(MonoBehaviour owner, IEnumerator body)
        {
            routine r = new routine { owner = owner, body = body };
            routines.Add(r);
            step(r);
        }

        static void step(routine r)
        {
            bool more = false;
            // Coroutines of an inactive object keep running here, whereas Unity stops them when
            // the GameObject is deactivated.
            if (!r.owner.destroyed) run(() => more = r.body.MoveNext());
            if (!more) { routines.Remove(r); return; }
            r.frame = frame_count;
            r.wake = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void invoke_repeating(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new invoke { owner = owner, method = owner.GetType().GetMethod(method, all), next = Time.time + time, rate = rate });
        }
    }

    // the request is a real HTTP POST, done when the WWW is made
    public class WWW
    {
        static HttpClient client = new HttpClient();
        public string text = "", error;

        public WWW(string url, WWWForm form)
        {
            try
            {
                // Blocks until the answer arrives, unlike Unity's WWW, which loads in the
                // background; a coroutine that yields the WWW resumes on the next frame.
                HttpResponseMessage answer = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
                text = new StreamReader(answer.Content.ReadAsStream()).ReadToEnd();
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }
}
