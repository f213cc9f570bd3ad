// Stand-in for the game's HTTP server (the real server is not part of this project),
// so the client can be run on this machine. Loopback only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer;

public class Server : IDisposable
{
    // game/getConf defaults; array values are quoted strings (the client strips the quotes).
    const string ConfJson = @"{
        'withdraw': '[3,10,30,60]', 'energy_add': 5, 'energy_limit': 10, 'windfall_interval': 60,
        'wheel_limit': 20, 'red_max_limit': 100, 'reward_id': 'b_reward', 'inter_id': 'b_inter',
        'full_id': 'b_full', 'flow_id': 'b_flow', 'banner_id': 'b_banner' }";
    const string FingerTap = "1-5,1-30,2-70.10,1-50.3-8,2-100";
    const string WheelTerm = "1-10,11-30,31-60,61-100,101-200,201-500";

    // pay/apply tiers: id -> cost in packet units.
    static readonly Dictionary<int, int> PayCost = new() { [1] = 30, [2] = 100, [3] = 300, [4] = 500, [11] = 50, [12] = 150, [13] = 400 };

    static readonly HashSet<string> NeedsPlayer = new() { "user/login", "game/getConf", "game/patchData", "ad/adevent",
        "ad/video", "user/init", "ad/packet", "ad/fpacket", "pay/apply" };

    public readonly List<string> Requests = new();

    readonly string baseUrl;
    readonly string basePath;
    readonly string dataFolder;
    readonly string saveFile;
    readonly Dictionary<string, JObject> players = new();
    readonly object gate = new();
    readonly byte[] apk = new byte[64 * 1024];
    HttpListener listener;

    public Server(string baseUrl, string dataFolder)
    {
        if (!new Uri(baseUrl).IsLoopback)
            throw new ArgumentException("loopback addresses only", nameof(baseUrl));
        this.baseUrl = baseUrl;
        basePath = new Uri(baseUrl).AbsolutePath;
        this.dataFolder = dataFolder;
        saveFile = Path.Combine(dataFolder, "server_players.json");
        for (int i = 0; i < apk.Length; i++)
            apk[i] = (byte)i;
    }

    public void Start()
    {
        lock (gate)
        {
            players.Clear();
            if (File.Exists(saveFile))
                foreach (JObject p in JArray.Parse(File.ReadAllText(saveFile)))
                    players[(string)p["token"]] = p;
        }
        var l = new HttpListener();
        l.Prefixes.Add(baseUrl);
        l.Start();
        listener = l;
        Task.Run(() => Loop(l));
    }

    // Handlers still in flight after this get no answer and change nothing.
    public void Stop()
    {
        lock (gate)
        {
            var l = listener;
            listener = null;
            l?.Close();
        }
    }

    public void Dispose() => Stop();

    public JObject Player(string token)
    {
        lock (gate)
            return token != null && players.TryGetValue(token, out var p) ? p : null;
    }

    async Task Loop(HttpListener l)
    {
        while (l.IsListening)
        {
            try
            {
                var ctx = await l.GetContextAsync();
                _ = Task.Run(() => Serve(ctx));
            }
            catch (Exception)
            {
            }
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        var res = ctx.Response;
        try
        {
            string path = ctx.Request.Url.AbsolutePath.Substring(basePath.Length).Trim('/');
            if (ctx.Request.HttpMethod == "GET" && path == "apk/game.apk")
            {
                _ = SendInParts(res);
                return;
            }
            if (ctx.Request.HttpMethod != "POST")
            {
                res.StatusCode = 404;
                res.Close();
                return;
            }
            lock (Requests)
                Requests.Add(path);
            JObject answer;
            try
            {
                var body = JObject.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd());
                lock (gate)
                    answer = listener != null ? Handle(path, body) : throw new ObjectDisposedException("Server");
            }
            catch (JsonException)
            {
                answer = Error(400, "bad request");
            }
            Send(res, Encoding.UTF8.GetBytes(answer.ToString(Formatting.None)), "application/json; charset=utf-8");
        }
        catch (Exception e)
        {
            if (listener != null)
                Console.WriteLine("[server] request failed: " + e.Message);
            res.Abort();
        }
    }

    // The file goes out in parts over half a second, so a client can show progress.
    async Task SendInParts(HttpListenerResponse res)
    {
        try
        {
            res.ContentLength64 = apk.Length;
            for (int i = 0; i < apk.Length; i += 8192)
            {
                await res.OutputStream.WriteAsync(apk, i, 8192);
                await Task.Delay(60);
            }
            res.Close();
        }
        catch (Exception)
        {
        }
    }

    static void Send(HttpListenerResponse res, byte[] bytes, string type)
    {
        res.ContentType = type;
        res.ContentLength64 = bytes.Length;
        res.OutputStream.Write(bytes, 0, bytes.Length);
        res.Close();
    }

    // Runs under the gate lock.
    JObject Handle(string path, JObject body)
    {
        var p = Player((string)body["token"]);
        if (p == null && NeedsPlayer.Contains(path))
            return Error(1001, "用户不存在");
        switch (path)
        {
            case "user/register":
                return Ok(new JObject { ["token"] = Save(NewPlayer())["token"] });
            case "user/wxbind":
                p = p ?? NewPlayer();
                p["wechat_binded"] = true;
                p["wx_code"] = body["code"];
                Save(p);
                return Ok(Pick(p, "token", "group", "aid", "create_time", "promotion", "wechat_binded"));
            case "user/login":
                var game = Pick(p, "lv", "is_complete_guide");
                game["draw"] = 0;
                game["firstEcpm"] = 0;
                if (p["energy"] != null)
                    game["energy"] = p["energy"].DeepClone();
                var login = Pick(p, "group", "aid", "create_time", "promotion", "wechat_binded");
                login["game_data"] = game;
                login.Merge(Pick(p, "reward_total_count", "reward_today_count", "remain_packet", "remain_fake_packet"));
                return Ok(login);
            case "game/getConf":
                return Ok(new JObject
                {
                    ["conf"] = JObject.Parse(ConfJson),
                    ["finger_tap"] = FingerTap,
                    ["wheel_term"] = WheelTerm,
                    ["ver_url"] = baseUrl + "apk/game.apk",
                });
            case "game/patchData":
                foreach (var f in body.Properties())
                    if (f.Name != "token")
                        p[f.Name] = f.Value.DeepClone();
                Save(p);
                return Ok(new JObject());
            case "ad/adevent":
                Console.WriteLine("[server] adevent " + Pick(body, "type", "action", "network_firm_id",
                    "adsource_price", "network_placement_id", "adunit_id").ToString(Formatting.None));
                return Ok(new JObject());
            case "ad/video":
                int reward = Grant(p, Num(body, "ecpm"));
                return Ok(new JObject { ["reward"] = reward, ["fake_packet"] = reward * 2,
                    ["remain_packet"] = p["remain_packet"], ["remain_fake_packet"] = p["remain_fake_packet"] });
            case "user/init":
                int granted = Grant(p, Num(body, "ecpm"));
                return Ok(new JObject { ["remain_packet"] = granted, ["remain_fake_packet"] = granted * 2 });
            case "ad/packet":
            case "ad/fpacket":
                string field = path == "ad/packet" ? "remain_packet" : "remain_fake_packet";
                Add(p, field, (int)Num(body, "amount"));
                return Ok(Pick(Save(p), field));
            case "pay/apply":
                if (!PayCost.TryGetValue((int)Num(body, "id"), out int cost))
                    return Error(2002, "提现档位不存在");
                if (cost > (int)p["remain_packet"])
                    return Error(2001, "余额不足");
                Add(p, "remain_packet", -cost);
                return Ok(Pick(Save(p), "remain_packet"));
            default:
                return Error(404, "unknown path");
        }
    }

    // Adds an ad reward (fake packets get twice as much) and returns it.
    int Grant(JObject p, double ecpm)
    {
        int reward = Math.Clamp((int)(ecpm / 10), 1, 500);
        Add(p, "remain_packet", reward);
        Add(p, "remain_fake_packet", reward * 2);
        Add(p, "reward_total_count", 1);
        Add(p, "reward_today_count", 1);
        Save(p);
        return reward;
    }

    static void Add(JObject p, string field, int amount) => p[field] = (int)p[field] + amount;

    JObject NewPlayer()
    {
        var p = JObject.Parse(@"{ 'group': '', 'aid': '', 'promotion': false, 'wechat_binded': false, 'lv': 1,
            'is_complete_guide': 0, 'remain_packet': 0, 'remain_fake_packet': 0, 'reward_total_count': 0, 'reward_today_count': 0 }");
        p.AddFirst(new JProperty("create_time", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString()));
        p.AddFirst(new JProperty("token", Guid.NewGuid().ToString("N")));
        players[(string)p["token"]] = p;
        return p;
    }

    // Saves all players; returns the changed one.
    JObject Save(JObject changed)
    {
        Directory.CreateDirectory(dataFolder);
        File.WriteAllText(saveFile, new JArray(players.Values.Select(p => p.DeepClone())).ToString());
        return changed;
    }

    // Numbers or numeric strings; anything else counts as 0.
    static double Num(JObject body, string name) =>
        double.TryParse((string)(body[name] as JValue), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

    static JObject Pick(JObject p, params string[] names)
    {
        var o = new JObject();
        foreach (var n in names)
            o[n] = p[n]?.DeepClone();
        return o;
    }

    static JObject Ok(JObject data) => new JObject { ["code"] = 0, ["msg"] = "", ["data"] = data };

    static JObject Error(int code, string msg) => new JObject { ["code"] = code, ["msg"] = msg };
}
