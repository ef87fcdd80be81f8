// The start: it plays Unity's part. It builds each scene in code as the Unity editor would have
// saved it (each script's public fields wired to the scene's objects), runs the player loop of
// the engine stand-in and takes typed commands.
// dotnet run --project example -- NAME PW [SERVER_URL]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class game
{
    /// <summary>
    /// Only public instance fields that the script's own class declares, so inherited members such
    /// as enabled, gameObject and name are neither printed by show nor filled by wire.
    /// </summary>
    const BindingFlags declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

    public static void Main(string[] args)
    {
        // args[0] and args[1] are required; a missing third argument keeps user_data.server_url.
        start(args[0], args[1], args.Length > 2 ? args[2] : user_data.server_url);
        Console.WriteLine("commands: click NAME [N], wait SECONDS, show NAME, send NAME METHOD ARGS..., quit");
        // The loop ends at end of input or on a line that trims to quit. Any exception from one
        // command is printed by its innermost message, so the session goes on.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            try { command(line); }
            catch (Exception e) { Console.WriteLine(e.GetBaseException().Message); }
    }

    // what the login scene leaves behind, then the menu
    public static void start(string name, string pw, string url)
    {
        // Clears every object, routine and PlayerPrefs value left by an earlier session before the
        // menu is built.
        player_loop.reset();
        user_data.server_url = uLink.MasterServer.url = url;
        user_data.user_name = name;
        user_data.user_pw = pw;
        // Must be set before load, because load calls it to build the scene.
        player_loop.build_scene = build;
        player_loop.load("main");
    }

    public static void command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A line needs a verb and a name; shorter lines do nothing.
        if (w.Length < 2) return;
        // The lookup runs for every verb, even wait, whose second word is a number and so matches
        // no object. For click, a third word picks the Nth object of that name, counting from
        // zero: click star 2 gives the third star, and a number past the count gives null.
        GameObject go = find(w[1], w[0] == "click" && w.Length > 2 ? int.Parse(w[2]) : 0);
        // InvariantCulture makes wait 0.5 parse with a dot whatever the machine's locale. Any verb
        // other than the four does nothing.
        if (w[0] == "wait") player_loop.run(float.Parse(w[1], CultureInfo.InvariantCulture));
        else if (!go) Console.WriteLine("no object " + w[1]);
        else if (w[0] == "click") player_loop.click(go);
        else if (w[0] == "show") show(go);
        else if (w[0] == "send") send(go, w[2], w.Skip(3).ToArray());
    }

    public static GameObject find(string name, int n = 0)
    {
        // Includes inactive objects, unlike GameObject.Find, but not destroyed ones, which the
        // loop removes from its list.
        return player_loop.all_objects.Where(o => o.name == name).ElementAtOrDefault(n);
    }

    public static T get<T>() where T : Component
    {
        // Gives the first matching component on an active object, or null when there is none.
        return (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    static void show(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeSelf ? " active" : " inactive"));
        // Transforms are skipped; each other component prints its own public fields.
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            foreach (FieldInfo f in c.GetType().GetFields(declared))
                Console.WriteLine("  " + c.GetType().Name + "." + f.Name + " = " + text(f.GetValue(c)));
    }

    static string text(object v)
    {
        // Checked before Object because a Component is an Object: a reference prints as the name
        // of the GameObject it sits on.
        if (v is Component c) return c.gameObject.name;
        if (v is Object o) return o.name;
        // Strings are excluded because they are enumerable. Other collections print element by
        // element, so four server buttons give [server_button, server_button, server_button,
        // server_button].
        if (v is IEnumerable e && !(v is string)) return "[" + string.Join(", ", e.Cast<object>().Select(text)) + "]";
        return v == null ? "null" : v.ToString();
    }

    // Unity's SendMessage and a uLink RPC: the method runs, as a coroutine when it is one
    public static void send(GameObject go, string method, params string[] args)
    {
        // Every script on the object that has a public method of that name runs it, not only the
        // first such script.
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethod(method);
            if (m == null) continue;
            // Each word is converted to its parameter's type: send upgrade_ui choose_choice 3
            // passes the int 3. Fewer words than parameters throw; extra words are ignored.
            object r = m.Invoke(b, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            // A method that returns an enumerator, such as choose_choice, is started as a
            // coroutine on that script; any other return value is dropped.
            if (r is IEnumerator e) b.StartCoroutine(e);
        }
    }

    static void build(string scene)
    {
        if (scene == "main")
        {
            // The camera is tagged MainCamera so that Camera.main finds it, which server_ui.Update
            // relies on.
            camera();
            add<mainbar_ui>();
            add<rating_ui>();
            // Only the camera, mainbar_ui and rating_ui are added by hand. The scripts fetched by
            // get below exist only if wire made them for some field; otherwise get gives null.
            wire();
            // These are paths only: Start prefixes user_data.server_url, as airfield_ui and
            // upgrade_ui show, so plane_data becomes server_url followed by plane_data. Setting
            // them here works because no frame, and so no Start, has run yet.
            get<player_ui>().download_url = "user_data";
            airfield_ui airfield = get<airfield_ui>();
            airfield.download_url = "plane_data";
            airfield.unlock_url = "unlock_plane";
            airfield.update_url = "update_user_data";
            get<upgrade_ui>().upgrade_url = "upgrade";
            get<network_manager>().cost_coin_url = "cost_coin";
            // 28 hangar models replace the empty array that wire gave plane_all.
            get<airfield_plane_manager>().plane_all = make("plane_model", 28);
            // Four buttons, each with the TextMesh that refresh_server writes a host name into.
            // They start hidden until refresh_server shows one per host.
            get<server_ui>().server_button = make("server_button", 4, typeof(TextMesh));
            foreach (GameObject b in get<server_ui>().server_button) b.SetActive(false);
            // Objects of these names come from wire, which makes them for fields of the same name.
            // If none was made, find gives null and the line throws.
            find("rating_frame").SetActive(false);
            find("friends_mark").renderer.enabled = false;
        }
        else if (scene == "mission")
        {
            // mission_ui sits on the camera object, which is then placed at z = -10.
            mission_ui m = camera().AddComponent<mission_ui>();
            m.transform.position = new Vector3(0, 0, -10);
            m.mission_button = obj("mission_button");
            m.mission_level_all = make("star", 5);
            m.mission_exp_text = obj("mission_exp_text").AddComponent<TextMesh>();
            m.mission_jinbi_text = obj("mission_jinbi_text").AddComponent<TextMesh>();
            // The stars and texts become children of the button, so hiding the button below also
            // makes them inactive in the hierarchy.
            foreach (GameObject part in m.mission_level_all.Append(m.mission_exp_text.gameObject).Append(m.mission_jinbi_text.gameObject))
                part.transform.parent = m.mission_button.transform;
            m.mission_button.SetActive(false);
            m.mission_pos = make("mission_pos", 6);
            // Six spots in a zigzag: i = 0 gives (-2.5, 0, 2), i = 1 gives (-1.5, 1, 2), and so on
            // up to (2.5, 1, 2) for i = 5.
            for (int i = 0; i < 6; i++) m.mission_pos[i].transform.position = new Vector3(i - 2.5f, i % 2, 2);
            m.down_mission_url = "mission_data";
            wire();
            // earth is filled only by wire, so it is placed after that call.
            m.earth.transform.position = new Vector3(0, 0, 5);
        }
        else if (scene == "loading") add<loading>();
        else if (scene == "back01")
        {
            // Four born_pos objects at x = 0, 10, 20 and 30, stored as their Transforms.
            add<player_manager>().born_pos = make("born_pos", 4).Select((p, i) => { p.transform.position = new Vector3(10 * i, 0, 0); return p.transform; }).ToArray();
            // Tagged so that GameObject.FindWithTag can find it.
            add<score_manager>().gameObject.tag = "score_manager";
            obj("team01");
            obj("team02");
            // One player_plane and one ai_plane, each with the same seven scripts. ai_sys is
            // disabled on both, so the loop gives it no Start or Update.
            foreach (string name in new[] { "player_plane", "ai_plane" })
                make(name, 1, typeof(plane_manager), typeof(plane_sys), typeof(plane_info), typeof(ai_sys), typeof(machinegun_sys), typeof(shootgun_sys), typeof(sniper_sys))[0].GetComponent<ai_sys>().enabled = false;
            wire();
        }
    }

    static GameObject obj(string name)
    {
        GameObject go = new GameObject(name);
        // Every object gets a Renderer, so renderer lookups find one, such as mask_effect's
        // material and friends_mark's enabled flag.
        go.AddComponent<Renderer>();
        return go;
    }

    static GameObject[] make(string name, int count, params Type[] components)
    {
        GameObject[] all = Enumerable.Range(0, count).Select(i => obj(name)).ToArray();
        foreach (GameObject go in all) foreach (Type t in components) go.AddComponent(t);
        return all;
    }

    static T add<T>() where T : Component, new() { return obj(typeof(T).Name).AddComponent<T>(); }

    static GameObject camera()
    {
        GameObject go = obj("main_camera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        return go;
    }

    // as the editor: each unset field of a script gets the scene's object of its name or type,
    // made when the scene has none; arrays start empty, as Unity saves them
    static void wire()
    {
        HashSet<MonoBehaviour> done = new HashSet<MonoBehaviour>();
        // Rescans every object's scripts on each pass, because wire itself adds scripts on new
        // objects whose fields need filling too. done limits each script to one visit, and the
        // loop ends when none is left.
        for (MonoBehaviour b; (b = player_loop.all_objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(x => !done.Contains(x))) != null;)
        {
            done.Add(b);
            // Only null fields are filled. Value types are never null and keep their values; null
            // strings match no branch and stay null.
            foreach (FieldInfo f in b.GetType().GetFields(declared).Where(f => f.GetValue(b) == null))
            {
                // A component field is looked up on the script's own object first, then on any
                // active object, and only then made on a new object named after the field. A
                // GameObject field reuses an active object of the field's name.
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(b, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(GameObject)) f.SetValue(b, GameObject.Find(f.Name) ?? obj(f.Name));
                else if (t == typeof(AudioClip)) f.SetValue(b, new AudioClip { name = f.Name });
                else if (t == typeof(TextMesh)) f.SetValue(b, obj(f.Name).AddComponent<TextMesh>());
                else if (t.IsSubclassOf(typeof(Component)))
                    f.SetValue(b, b.gameObject.GetComponent(t) ?? Object.FindObjectsOfType(t).FirstOrDefault() ?? obj(f.Name).AddComponent(t));
            }
        }
    }
}
