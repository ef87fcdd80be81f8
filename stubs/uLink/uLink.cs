// Stand-in for uLink, the network library for Unity: not uLink, only the members that the game's
// scripts call. A server or a connection only sets the peer type; the master server's list of
// hosted games lives in the server stand-in (stubs/server), at MasterServer.url.
using System;
using System.Linq;
using UnityEngine;

namespace uLink
{
    public enum NetworkPeerType { Disconnected, Server, Client }

    public class HostData
    {
        public string[] ip;
        public int port;
        public string gameType, gameName, comment;
    }

    public static class Network
    {
        public static NetworkPeerType peerType;
        public static int maxConnections, listenPort;

        public static bool HavePublicAddress() { return false; }

        public static void InitializeServer(int maxConnections, int listenPort, bool useNat)
        {
            Network.maxConnections = maxConnections;
            Network.listenPort = listenPort;
            peerType = NetworkPeerType.Server;
            Console.WriteLine("uLink server for " + maxConnections + " players on port " + listenPort);
        }

        public static void Connect(HostData host)
        {
            peerType = NetworkPeerType.Client;
            Console.WriteLine("uLink connect " + host.ip[0] + ":" + host.port);
        }
    }

    public static class MasterServer
    {
        // a setting: where the master server (the server stand-in) answers
        public static string url = "http://localhost:8080/";
        static HostData[] host_list = new HostData[0];

        public static void RegisterHost(string gameType, string gameName, string comment)
        {
            WWWForm form = new WWWForm();
            form.AddField("type", gameType);
            form.AddField("name", gameName);
            form.AddField("comment", comment);
            form.AddField("port", Network.listenPort);
            new WWW(url + "host_register", form);
        }

        public static void RequestHostList(string gameType)
        {
            WWWForm form = new WWWForm();
            form.AddField("type", gameType);
            WWW answer = new WWW(url + "host_list", form);
            if (answer.error != null) return;
            host_list = answer.text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('/'))
                .Select(f => new HostData { ip = new[] { f[0] }, port = int.Parse(f[1]), gameType = f[2], gameName = f[3], comment = f[4] }).ToArray();
        }

        public static HostData[] PollHostList() { return host_list; }
    }
}
