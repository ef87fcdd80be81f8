using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test: a fresh server stand-in on a free loopback port and the game started from example/
public class game_test : IDisposable
{
    protected server server;
    protected string url;
    protected StringWriter output = new StringWriter();
    /// <summary>
    /// Reads the account live from the server, so a test can set values before start and check them
    /// afterwards.
    /// </summary>
    protected account pilot { get { return server.accounts["pilot"]; } }
    protected mainbar_ui mainbar { get { return game.get<mainbar_ui>(); } }

    public game_test()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = new server(port, new[] { "pilot:pw" });
        url = "http://localhost:" + port + "/";
        // The public static fields of the game's types are reset, so no state carries over between
        // tests. The assembly attribute also makes tests run one at a time.
        foreach (FieldInfo f in typeof(user_data).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public)))
            f.SetValue(null, null);
        uLink.Network.peerType = uLink.NetworkPeerType.Disconnected;
        // Console output is kept so that sounds can count lines of the form "sound clip".
        Console.SetOut(output);
    }

    public void Dispose() { server.stop(); }

    protected void start(string pw = "pw")
    {
        game.start("pilot", pw, url);
        // The 2 s cover login and the profile download before a test acts.
        wait(2);
    }

    protected void wait(float seconds) { player_loop.run(seconds); }
    protected void click(string name, int n = 0) { game.command("click " + name + " " + n); }
    protected GameObject find(string name, int n = 0) { return game.find(name, n); }
    protected string text(string name) { return find(name).GetComponent<TextMesh>().text; }
    protected string level { get { return Application.loadedLevelName; } }
    protected int sounds(string clip) { return output.ToString().Split('\n').Count(l => l == "sound " + clip); }
}
