// Stand-in for the game's server: answers every request type ServerCommunication posts (form field json =
// {id, v, g, t, s1}) on 127.0.0.1, keeping each player's state in memory by id. Refusals are HTTP errors.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server : IDisposable
    {
        public const int MaxEnergy = 30, EnergyRefresh = 300, RefillCost = 10, MaxTokens = 5, TokenRefresh = 1200;
        public const int PointsPerHelp = 10, PointsNeeded = 100, HelpCooldown = 4 * 3600, ArenaCycle = 3 * 86400, ArenaBattlePhase = 2 * 86400, MaxMultiplier = 5;

        class Player
        {
            public string Id, Name;
            public JsonNode Save;
            public int Energy = Server.MaxEnergy, MaxEnergy = Server.MaxEnergy, Tokens = MaxTokens, Points, Received, AB;
            public DateTime EnergyAt, TokenAt;
            public Dictionary<string, DateTime> Bought = new Dictionary<string, DateTime>(), NextHelp = new Dictionary<string, DateTime>();
            public HashSet<string> Friends = new HashSet<string>(), Incoming = new HashSet<string>(), Outgoing = new HashSet<string>();
            public List<string> Analytics = new List<string>();
        }
        class Msg { public int Id; public DateTime Ts; public string From, To, Text; }
        class Entry { public string Guuid; public int Points, AddDiff, Mult = 1; public bool Collected, InBattle; }
        class ArenaInst { public int Id, Difficulty; public string Name, Environment; public string[] Robots; public DateTime Starts, RewardStart, Expiration; public List<Entry> Players = new List<Entry>(); }

        static readonly (string name, int difficulty, string env, string[] robots, string ability)[] Templates = {
            ("Bridge Arena", 1, "Bridge", new[] { "captor", "melee", "swarm" }, "MartyrsShield"),
            ("Campsite Arena", 2, "Campsite", new[] { "bulkyB", "enrager", "sniper" }, "Hawkeye"),
            ("Mine Arena", 3, "Mine", new[] { "suicider", "haster", "sturdy" }, "Reflect"),
        };

        readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        readonly Dictionary<string, string> GpgToGuuid = new Dictionary<string, string>();
        readonly Dictionary<int, ArenaInst> Arenas = new Dictionary<int, ArenaInst>();
        readonly List<Msg> Messages = new List<Msg>();
        HttpListener Listener;
        Thread Loop;

        public int Port { get; private set; }
        public string Address { get { return "http://127.0.0.1:" + Port + "/q"; } }
        public Func<DateTime> Now { get; set; } = () => DateTime.UtcNow;

        public Server(int port = 0)
        {
            if (port == 0)
            {
                var t = new TcpListener(IPAddress.Loopback, 0);
                t.Start();
                port = ((IPEndPoint)t.LocalEndpoint).Port;
                t.Stop();
            }
            Port = port;
        }

        public void Start()
        {
            Listener = new HttpListener();
            Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            Listener.Start();
            Loop = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = Listener.GetContext(); } catch (Exception) { return; }
                    try { Serve(ctx); } catch (Exception e) { Console.WriteLine("error: " + e.Message); }
                }
            }) { IsBackground = true };
            Loop.Start();
        }

        public void Stop()
        {
            if (Listener == null) return;
            Listener.Stop();
            Listener.Close();
            Loop.Join(1000);
            Listener = null;
        }

        public void Dispose() { Stop(); }

        void Serve(HttpListenerContext ctx)
        {
            string body;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string id = null, type = null;
            int status;
            JsonNode reply;
            try
            {
                string field = body.Split('&').Select(p => p.Split('=', 2)).Where(p => p[0] == "json" && p.Length == 2).Select(p => WebUtility.UrlDecode(p[1])).FirstOrDefault();
                var json = JsonNode.Parse(field).AsObject();
                id = S(json["id"]);
                type = S(json["t"]);
                lock (Players) (status, reply) = Handle(id, type, json["s1"]);
            }
            catch (Exception)
            {
                (status, reply) = (400, Err("BadRequest"));
            }
            var bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            Console.WriteLine("{0} {1} {2}", id, type, status);
        }

        static string S(JsonNode n) { return n == null ? null : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString(); }
        static int I(JsonNode n) { double d; return double.TryParse(S(n), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
        static float F(JsonNode n) { float d; return float.TryParse(S(n), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0; }
        static bool B(JsonNode n) { return S(n) == "true"; }
        static JsonObject Err(string e) { return new JsonObject { ["error"] = e }; }
        static long Unix(DateTime d) { return (long)(d - DateTime.UnixEpoch).TotalSeconds; }

        Player Get(string id, bool create = false)
        {
            Player p = null;
            if (id != null && !Players.TryGetValue(id, out p) && create)
            {
                var now = Now();
                Players[id] = p = new Player { Id = id, EnergyAt = now, TokenAt = now, AB = Players.Count % 2 };
            }
            return p;
        }

        static void Regen(ref int v, int max, ref DateTime at, int refresh, DateTime now)
        {
            if (v >= max) { at = now; return; }
            int n = (int)((now - at).TotalSeconds / refresh);
            if (n <= 0) return;
            v = Math.Min(max, v + n);
            at = v >= max ? now : at.AddSeconds(n * refresh);
        }

        JsonObject EnergyReply(Player p, DateTime now)
        {
            return new JsonObject { ["energyLeft"] = p.Energy, ["maxEnergy"] = p.MaxEnergy, ["timeToNextEnergy"] = p.Energy >= p.MaxEnergy ? 0 : (int)Math.Ceiling(EnergyRefresh - (now - p.EnergyAt).TotalSeconds), ["refreshTime"] = EnergyRefresh, ["refillCost"] = RefillCost };
        }

        JsonObject TokenReply(Player p, DateTime now)
        {
            return new JsonObject { ["TokensLeft"] = p.Tokens, ["maxTokens"] = MaxTokens, ["timeToNextToken"] = p.Tokens >= MaxTokens ? 0 : (int)Math.Ceiling(TokenRefresh - (now - p.TokenAt).TotalSeconds), ["refreshTime"] = TokenRefresh };
        }

        JsonObject FriendJson(Player me, string guuid)
        {
            var o = new JsonObject { ["guuid"] = guuid, ["name"] = Get(guuid).Name };
            DateTime t;
            if (me.NextHelp.TryGetValue(guuid, out t) && t > Now()) o["nextHelp"] = Unix(t).ToString();
            return o;
        }

        JsonArray FriendList(Player me, IEnumerable<string> ids) { return new JsonArray(ids.Select(g => (JsonNode)FriendJson(me, g)).ToArray()); }

        List<ArenaInst> CurrentArenas(DateTime now)
        {
            long cycle = Unix(now) / ArenaCycle;
            var list = new List<ArenaInst>();
            for (int i = 0; i < Templates.Length; i++)
            {
                int aid = (int)(cycle * 10 + i);
                ArenaInst a;
                if (!Arenas.TryGetValue(aid, out a))
                {
                    var starts = DateTime.UnixEpoch.AddSeconds(cycle * ArenaCycle);
                    var tp = Templates[i];
                    Arenas[aid] = a = new ArenaInst { Id = aid, Name = tp.name, Difficulty = tp.difficulty, Environment = tp.env, Robots = tp.robots, Starts = starts, RewardStart = starts.AddSeconds(ArenaBattlePhase), Expiration = starts.AddSeconds(ArenaCycle) };
                }
                list.Add(a);
            }
            return list;
        }

        static JsonObject Reward(string ability, params (string k, int v)[] res)
        {
            var r = new JsonObject { ["resource"] = new JsonObject(res.Select(x => new KeyValuePair<string, JsonNode>(x.k, x.v))) };
            if (ability != null) r["ability"] = ability;
            return r;
        }

        JsonObject PlayerJson(Entry e)
        {
            var o = new JsonObject { ["guuid"] = e.Guuid, ["username"] = Get(e.Guuid).Name ?? "", ["points"] = e.Points, ["additional_difficulty"] = e.AddDiff, ["rewards_collected"] = e.Collected ? 1 : 0, ["multiplier"] = e.Mult };
            if (e.Mult >= MaxMultiplier) o["maxedMult"] = true;
            return o;
        }

        JsonObject ArenaJson(ArenaInst a, string guuid, bool full)
        {
            int d = a.Difficulty, tpl = a.Id % 10;
            var o = new JsonObject { ["id"] = a.Id, ["name"] = a.Name, ["difficulty"] = d, ["environment"] = a.Environment, ["icon"] = "Textures/UI/WorldMap/battle_icon", ["robots"] = new JsonArray(a.Robots.Select(r => (JsonNode)r).ToArray()), ["starts"] = Unix(a.Starts), ["reward_phase_start"] = Unix(a.RewardStart), ["expiration"] = Unix(a.Expiration) };
            o["rewards"] = new JsonObject
            {
                ["ranks"] = new JsonObject { ["1"] = Reward(Templates[tpl].ability, ("gold", 3000 * d), ("orichalcum", 30 * d)), ["3"] = Reward(null, ("gold", 2000 * d), ("orichalcum", 15 * d)), ["10"] = Reward(null, ("gold", 1000 * d)), ["50"] = Reward(null, ("gold", 300 * d)) },
                ["points"] = new JsonObject { ["100"] = Reward(null, ("gold", 500 * d)), ["300"] = Reward(null, ("red", 5 * d), ("blue", 5 * d), ("green", 5 * d)), ["600"] = Reward(null, ("orichalcum", 20 * d), ("purple", 5 * d), ("yellow", 5 * d)) },
            };
            var me = a.Players.FirstOrDefault(e => e.Guuid == guuid);
            if (me != null) o["player"] = PlayerJson(me);
            if (full) o["instance"] = new JsonObject { ["players"] = new JsonArray(a.Players.OrderByDescending(e => e.Points).Select(e => (JsonNode)PlayerJson(e)).ToArray()) };
            return o;
        }

        (int, JsonNode) Handle(string id, string type, JsonNode s1)
        {
            var now = Now();
            var p = Get(id, true);
            if (p == null) return (400, Err("NoId"));
            Regen(ref p.Energy, p.MaxEnergy, ref p.EnergyAt, EnergyRefresh, now);
            Regen(ref p.Tokens, MaxTokens, ref p.TokenAt, TokenRefresh, now);
            var ok = new JsonObject();
            string guuid = S(s1?["guuid"]);
            Player other = Get(guuid);
            ArenaInst arena = null;
            Entry entry = null;
            if (s1?["arenaId"] != null)
            {
                arena = CurrentArenas(now).FirstOrDefault(a => a.Id == I(s1["arenaId"]));
                if (arena == null) return (404, Err("NoArena"));
                entry = arena.Players.FirstOrDefault(e => e.Guuid == p.Id);
            }
            switch (type)
            {
                case "ServerTime": return (200, new JsonObject { ["serverTime"] = Unix(now).ToString() });
                case "GetABSettings": return (200, new JsonObject { ["id"] = p.AB, ["experiments"] = new JsonObject() });
                case "LoadGame": return (200, p.Save?.DeepClone() ?? new JsonObject { ["firstTime"] = true });
                case "SaveGame":
                    if (!(s1 is JsonObject)) return (400, Err("NoSave"));
                    p.Save = s1.DeepClone();
                    return (200, ok);
                case "QueryEnergy": return (200, EnergyReply(p, now));
                case "UseEnergy":
                    int en = I(s1?["energy"]);
                    if (en < 0 || en > p.Energy) return (400, Err("NotEnoughEnergy"));
                    p.Energy -= en;
                    return (200, EnergyReply(p, now));
                case "RefillEnergy":
                    p.Energy = Math.Max(p.Energy, p.MaxEnergy);
                    p.EnergyAt = now;
                    return (200, EnergyReply(p, now));
                case "AddMaxEnergy":
                    int add = I(s1?["energy"]);
                    if (add <= 0) return (400, Err("BadAmount"));
                    p.MaxEnergy += add;
                    return (200, EnergyReply(p, now));
                case "QueryTokens": return (200, TokenReply(p, now));
                case "UseToken":
                    if (p.Tokens < 1) return (400, Err("NotEnoughTokens"));
                    p.Tokens--;
                    return (200, TokenReply(p, now));
                case "PurchaseShopItem":
                    string item = S(s1?["name"]);
                    if (string.IsNullOrEmpty(item)) return (400, Err("NoItem"));
                    p.Bought[item] = now;
                    return (200, ok);
                case "GetPurchasedShopItems":
                    return (200, new JsonArray(p.Bought.Select(b => (JsonNode)new JsonObject { ["name"] = b.Key, ["seconds_since_bought"] = (int)(now - b.Value).TotalSeconds }).ToArray()));
                case "GetShopRotationSettings": return (200, new JsonObject { ["expiryDate"] = Unix(now.Date.AddDays(1)).ToString() });
                case "GetEvents":
                    string next = Unix(now.Date.AddDays(1)).ToString();
                    return (200, new JsonObject { ["expiryDate"] = next, ["refreshDate"] = next, ["events"] = new JsonArray("DailyEvent" + (int)now.DayOfWeek) });
                case "AnalyticsEvent":
                    p.Analytics.Add(S(s1?["category"]) + "/" + S(s1?["action"]) + "/" + S(s1?["label"]));
                    return (200, ok);
                case "GPGLogin":
                case "GPGLoginForced":
                    string gid = S(s1?["id"]), linked;
                    if (string.IsNullOrEmpty(gid)) return (400, Err("NoId"));
                    if (type == "GPGLogin" && GpgToGuuid.TryGetValue(gid, out linked) && linked != p.Id)
                    {
                        var o = new JsonObject { ["existing_guuid"] = linked };
                        if (Get(linked).Name != null) o["existing_username"] = Get(linked).Name;
                        return (200, o);
                    }
                    GpgToGuuid[gid] = p.Id;
                    return (200, new JsonObject { ["success"] = true });
                case "CreateUserName":
                    string name = (S(s1?["name"]) ?? "").Trim();
                    if (name.Length < 3 || name.Length > 20) return (400, Err("NameInvalid"));
                    if (Players.Values.Any(x => x != p && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))) return (400, Err("NameTaken"));
                    p.Name = name;
                    return (200, new JsonObject { ["success"] = name });
                case "EnterGroupChat":
                    return (200, ok);
                case "ChatSendDirectMessage":
                case "ChatSendGroupMessage":
                    string text = S(s1?["message"]), to = type == "ChatSendDirectMessage" ? S(s1?["targetGuuid"]) : null;
                    if (string.IsNullOrEmpty(text)) return (400, Err("NoMessage"));
                    if (to == null ? S(s1?["groupId"]) != "1" : Get(to) == null) return (404, Err("NoTarget"));
                    Messages.Add(new Msg { Id = Messages.Count + 1, Ts = now, From = p.Id, To = to, Text = text });
                    return (200, ok);
                case "ChatGetMessages":
                    int start = Math.Max(0, I(s1?["selection"]?["startIndex"])), n = I(s1?["selection"]?["n"]);
                    var msgs = Messages.Where(m => m.Id >= start && (m.To == null || m.To == p.Id || m.From == p.Id)).Take(n > 0 ? n : 100).ToList();
                    Func<Msg, JsonNode> mj = m => new JsonObject { ["id"] = m.Id, ["ts"] = Unix(m.Ts).ToString(), ["m"] = m.Text, ["from"] = new JsonObject { ["guuid"] = m.From, ["name"] = Get(m.From).Name ?? "" } };
                    var group = msgs.Where(m => m.To == null).Select(mj).ToArray();
                    var direct = msgs.Where(m => m.To != null).GroupBy(m => m.From == p.Id ? m.To : m.From)
                        .Select(g => (JsonNode)new JsonObject { ["guuid"] = g.Key, ["messages"] = new JsonArray(g.Select(mj).ToArray()) }).ToArray();
                    return (200, new JsonObject
                    {
                        ["lastIndex"] = msgs.Count > 0 ? msgs.Last().Id + 1 : start,
                        ["syst"] = new JsonObject { ["incomingFriendRequests"] = p.Incoming.Count },
                        ["groups"] = group.Length > 0 ? new JsonArray(new JsonObject { ["groupId"] = "1", ["groupType"] = "global", ["messages"] = new JsonArray(group) }) : new JsonArray(),
                        ["direct"] = new JsonArray(direct),
                    });
                case "SearchPlayers":
                    string q = S(s1?["name"]) ?? "";
                    return (200, new JsonObject { ["players"] = FriendList(p, Players.Values.Where(x => x != p && x.Name != null && x.Name.IndexOf(q, StringComparison.OrdinalIgnoreCase) >= 0).Take(20).Select(x => x.Id)) });
                case "GetFriends":
                    var reply = new JsonObject
                    {
                        ["friends"] = FriendList(p, p.Friends), ["incoming"] = FriendList(p, p.Incoming), ["pending"] = FriendList(p, p.Outgoing),
                        ["suggestions"] = FriendList(p, Players.Values.Where(x => x != p && x.Name != null && !p.Friends.Contains(x.Id) && !p.Incoming.Contains(x.Id) && !p.Outgoing.Contains(x.Id)).Take(5).Select(x => x.Id)),
                        ["points"] = p.Points, ["pointsReceivedFromFriends"] = p.Received, ["pointsPerHelp"] = PointsPerHelp, ["pointsNeeded"] = PointsNeeded,
                    };
                    p.Received = 0;
                    return (200, reply);
                case "InvitePlayer":
                    if (other == null || other == p) return (404, Err("NoPlayer"));
                    if (p.Friends.Contains(guuid)) return (400, Err("AlreadyFriends"));
                    if (p.Incoming.Contains(guuid)) goto case "AcceptPlayer";
                    p.Outgoing.Add(guuid);
                    other.Incoming.Add(p.Id);
                    return (200, ok);
                case "AcceptPlayer":
                    if (other == null || !p.Incoming.Remove(guuid)) return (404, Err("NoRequest"));
                    other.Outgoing.Remove(p.Id);
                    p.Friends.Add(guuid);
                    other.Friends.Add(p.Id);
                    return (200, ok);
                case "RejectPlayer":
                    if (other == null || !p.Incoming.Remove(guuid)) return (404, Err("NoRequest"));
                    other.Outgoing.Remove(p.Id);
                    return (200, ok);
                case "DeleteFriend":
                    if (other == null || !p.Friends.Remove(guuid)) return (404, Err("NoFriend"));
                    other.Friends.Remove(p.Id);
                    return (200, ok);
                case "HelpFriend":
                    DateTime nh;
                    if (other == null || !p.Friends.Contains(guuid)) return (404, Err("NoFriend"));
                    if (p.NextHelp.TryGetValue(guuid, out nh) && nh > now) return (400, Err("HelpCooldown"));
                    p.NextHelp[guuid] = nh = now.AddSeconds(HelpCooldown);
                    p.Points += PointsPerHelp;
                    other.Points += PointsPerHelp;
                    other.Received += PointsPerHelp;
                    return (200, new JsonObject { ["nextHelp"] = Unix(nh).ToString() });
                case "ResetPoints":
                    if (p.Points < PointsNeeded) return (400, Err("NotEnoughPoints"));
                    p.Points = 0;
                    return (200, ok);
                case "GetCurrentArenas":
                    return (200, new JsonObject { ["arenas"] = new JsonArray(CurrentArenas(now).Select(a => (JsonNode)ArenaJson(a, p.Id, false)).ToArray()) });
                case "JoinArena":
                    if (entry == null && now >= arena.RewardStart) return (400, Err("ArenaClosed"));
                    if (entry == null) arena.Players.Add(new Entry { Guuid = p.Id });
                    return (200, new JsonObject { ["arena"] = ArenaJson(arena, p.Id, true) });
                case "GetArenaInfo":
                    if (entry == null) return (400, Err("NotJoined"));
                    return (200, new JsonObject { ["arena"] = ArenaJson(arena, p.Id, true) });
                case "StartArenaBattle":
                    if (entry == null || now >= arena.RewardStart) return (400, Err("ArenaClosed"));
                    entry.InBattle = true;
                    return (200, ok);
                case "FinishArenaBattle":
                    if (entry == null || !entry.InBattle || now >= arena.RewardStart) return (400, Err("NoBattle"));
                    entry.InBattle = false;
                    int used = entry.Mult, points = 0;
                    if (B(s1["win"]))
                    {
                        points = used * (10 * (arena.Difficulty + entry.AddDiff) + Math.Max(0, 20 - I(s1["extras"]?["turns"])) + (int)(Math.Max(0, 100 - F(s1["extras"]?["damage"])) / 10));
                        entry.Points += points;
                        entry.Mult = Math.Min(MaxMultiplier, used + 1);
                        entry.AddDiff++;
                    }
                    else
                    {
                        entry.Mult = 1;
                        entry.AddDiff = Math.Max(0, entry.AddDiff - 1);
                    }
                    var fin = new JsonObject { ["points"] = points, ["pointsTotal"] = entry.Points, ["multiplier"] = entry.Mult, ["usedMultiplier"] = used };
                    if (entry.Mult >= MaxMultiplier) fin["maxedMult"] = true;
                    return (200, fin);
                case "CollectArenaRewards":
                    if (entry == null || entry.Collected || now < arena.RewardStart) return (400, Err("NoRewards"));
                    entry.Collected = true;
                    return (200, new JsonObject { ["success"] = true });
            }
            return (400, Err("UnknownType"));
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 8642;
            var server = new Server(port);
            server.Start();
            Console.WriteLine(server.Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
