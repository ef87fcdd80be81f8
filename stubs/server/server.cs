// Stand-in for the game's server and uLink's master server: not the real servers. A small HTTP
// server on loopback with accounts in memory, answering the paths and formats the game posts to.
// dotnet run --project stubs/server -- PORT NAME:PW [NAME:PW...]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class account
{
    public string pw;
    public int id, exp, jinbi = 2000, zuanshi = 20, cur_plane;
    public List<int> owned = new List<int> { 0 };
    public int[] points = Enumerable.Repeat(3, 28).ToArray();
    public int[][] planes = Enumerable.Range(0, 28).Select(i => server.catalog(i).Take(14).ToArray()).ToArray();
}

public class server
{
    public Dictionary<string, account> accounts = new Dictionary<string, account>();
    List<string> hosts = new List<string>();
    HttpListener listener = new HttpListener();
    System.Random random = new System.Random();
    static readonly int[] stats = { 0, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

    public static void Main(string[] args)
    {
        new server(int.Parse(args[0]), args.Skip(1).ToArray());
        Console.WriteLine("server on http://localhost:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public server(int port, string[] logins)
    {
        foreach (string login in logins)
            accounts[login.Split(':')[0]] = new account { pw = login.Split(':')[1], id = accounts.Count + 1 };
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        new Thread(() => { while (listener.IsListening) try { serve(listener.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
    }

    public void stop() { listener.Stop(); }

    // plane i of the catalog: 0 hp, 1-3 unused, 4 speed, 5 rot, 6-7 energy, 8-13 weapons,
    // 14 price, 15 currency (0 coins, 1 diamonds), 16-18 prices of the upgrades 1in1, 1in3, 1in5
    public static int[] catalog(int i)
    {
        int currency = i % 3 == 2 ? 1 : 0;
        return new[] { 100 + 10 * i, 0, 0, 0, 20 + i, 30 + i, 100 + 5 * i, 5 + i / 4, 5 + i, 10 + i, 20 + 2 * i, 30 - i / 2,
            50 + 3 * i, 60 - i, currency == 1 ? 10 + 5 * i : 500 * i, currency, 100 + 10 * i, 5 + i / 4, 10 + i / 2 };
    }

    static string mission(int i)
    {
        return (1 + i % 5) + "/" + (50 + 10 * i) + "/" + (100 + 20 * i) + "/" + string.Join(",", Enumerable.Range(i, 1 + i / 10).Select(e => e % 28));
    }

    void serve(HttpListenerContext context)
    {
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string path = context.Request.Url.AbsolutePath.Trim('/'), body = "";
        int status = 200;
        accounts.TryGetValue(form["user_name"] ?? "", out account a);
        if (a != null && a.pw != form["user_pw"]) a = null;
        if (path == "user_data" && a != null)
            body = string.Join("/", form["user_name"], DateTime.Now.ToString("yyyy-MM-dd"), a.exp, a.jinbi, a.zuanshi, a.cur_plane,
                string.Join(",", a.owned), string.Join(",", a.points), string.Join("?", a.planes.Select(p => string.Join(",", p))),
                (a.exp / 1000 + 1) * 1000, "", a.id);
        else if (path == "plane_data")
            body = string.Join("?", Enumerable.Range(0, 28).Select(i => string.Join(",", catalog(i))));
        else if (path == "mission_data")
            body = string.Join("?", Enumerable.Range(0, 34).Select(mission));
        else if (path == "host_register")
            hosts.Add(string.Join("/", context.Request.RemoteEndPoint.Address, form["port"], form["type"], form["name"], form["comment"]));
        else if (path == "host_list")
            body = string.Join("\n", hosts.Where(h => h.Split('/')[2] == form["type"]));
        else if (path != "user_data")
        {
            status = a == null ? 403 : act(path, a, form);
            body = "ok";
        }
        byte[] bytes = Encoding.UTF8.GetBytes(status == 200 ? body : "refused");
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    int act(string path, account a, NameValueCollection form)
    {
        int plane = int.Parse(form["plane_id"] ?? "0");
        int[] c = catalog(plane);
        switch (path)
        {
            case "cost_coin":
                a.jinbi += int.Parse(form["user_jinbi"]);
                a.exp += int.Parse(form["user_exp"]);
                return 200;
            case "unlock_plane":
                if (a.owned.Contains(plane) || !pay(a, c[15], c[14])) return 409;
                a.owned.Add(plane);
                a.cur_plane = plane;
                return 200;
            case "update_user_data":
                a.cur_plane = plane;
                return 200;
            case "upgrade":
                int choice = int.Parse(form["choice"]);
                if (a.points[plane] == 0 || !pay(a, choice == 1 ? 0 : 1, c[15 + (choice + 1) / 2])) return 409;
                a.points[plane]--;
                int best = 0, stat = 0;
                for (int i = 0; i < choice; i++)
                {
                    int s = stats[random.Next(stats.Length)], rise = random.Next(1, 11);
                    if (rise > best) { best = rise; stat = s; }
                }
                a.planes[plane][stat] += Math.Max(1, a.planes[plane][stat] * best / 100);
                return 200;
        }
        return 404;
    }

    static bool pay(account a, int currency, int price)
    {
        if (currency == 0 && a.jinbi >= price) a.jinbi -= price;
        else if (currency == 1 && a.zuanshi >= price) a.zuanshi -= price;
        else return false;
        return true;
    }
}
