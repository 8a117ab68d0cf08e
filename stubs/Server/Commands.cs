// Stands in for the game's server: answers each command of the game's client with the reply codes it reads.
// Codes: 100 written, 101 read, 200 token still valid, 201 bad token, 204 no such player, 401 failed / wrong name, 402 name not allowed, 403 no score.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn;
public class Commands
{
    static readonly string[] parts = { "PLAYER", "PLANE", "STAGE", "WORLD", "ACHIEVEMENT", "STATUS" };
    readonly Store store;
    readonly JObject version;
    readonly JArray events = new JArray();

    public Commands(Store store, string version, string events)
    {
        this.store = store;
        int[] v = (version + ".0.0.0").Split('.').Take(4).Select(x => int.TryParse(x, out int i) ? i : 0).ToArray();
        this.version = new JObject { ["Major"] = v[0], ["Minor"] = v[1], ["Build"] = v[2], ["Revision"] = v[3] };
        foreach (string e in events.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = e.Split(':');
            this.events.Add(new JObject { ["event_id"] = kv[0].Trim(), ["event_state"] = kv.Length > 1 && int.TryParse(kv[1], out int s) ? s : 1 });
        }
    }

    public JObject Handle(JObject frame, string who)
    {
        string cmd = (string)frame["C"] ?? "";
        JToken id = frame["I"];
        JArray p = frame["P"] as JArray ?? new JArray();
        JToken r;
        lock (store.Lock)
        {
            try { r = Answer(cmd, p); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException) { r = null; }
        }
        string args = p.ToString(Formatting.None);
        string shown = r == null ? "error" : r.ToString(Formatting.None);
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {who} {cmd} {Cut(args)} -> {Cut(shown)}");
        return r == null ? new JObject { ["I"] = id, ["error"] = "Unknown command or bad parameters: " + cmd } : new JObject { ["I"] = id, ["r"] = r };
    }

    static string Cut(string s) => s.Length > 120 ? s.Substring(0, 117) + "..." : s;

    static string Str(JArray p, int i) => i < p.Count && p[i].Type != JTokenType.Null ? p[i].ToString() : "";

    JToken Answer(string cmd, JArray p)
    {
        bool fb = cmd.EndsWith("_FB");
        Player Find(string key) => fb ? store.ByFacebook(key) : store.ByUdid(key);
        // The player named by P[0] whose token P[1] is valid, or the code that says why not.
        int Auth(out Player player)
        {
            player = Find(Str(p, 0));
            if (player == null) return 204;
            return store.TokenValid(player, Str(p, 1)) ? 0 : 201;
        }
        int code;
        Player me;

        foreach (string part in parts)
        {
            if (cmd.StartsWith("GET_" + part + "_DATA_BY_"))
            {
                if ((code = Auth(out me)) != 0) return new JArray(code);
                return new JArray(101, me.Parts.TryGetValue(part, out string d) ? d : "");
            }
            if (cmd.StartsWith("UPDATE_" + part + "_DATA_BY_"))
            {
                if ((code = Auth(out me)) != 0) return new JArray(code);
                me.Parts[part] = Str(p, 2);
                store.Save();
                return new JArray(100);
            }
        }

        switch (cmd)
        {
            case "PLAYER_LOGIN_UDID":
            case "PLAYER_LOGIN_FB":
                if ((code = Auth(out me)) != 0) return new JArray(code);
                return new JArray(101, me.Name);
            case "PLAYER_REGISTER_UDID":
                if (Str(p, 0) == "") return new JArray(401);
                if (store.ByUdid(Str(p, 0)) != null) return new JArray(201);
                me = store.Add(Str(p, 0));
                store.Save();
                return new JArray(100, me.Token);
            case "PLAYER_REGISTER_FB":
            {
                fb = false;
                if ((code = Auth(out me)) != 0) return new JArray(code);
                string fbId = Str(p, 2);
                if (fbId == "") return new JArray(401);
                Player linked = store.ByFacebook(fbId);
                if (linked == null) me.FacebookId = fbId;
                else if (linked.Token != me.Token) linked.Token = me.Token; // the device's token now also opens the linked account
                linked = linked ?? me;
                linked.TokenTime = Store.Now;
                store.Save();
                return new JArray(100);
            }
            case "PLAYER_REQUEST_TOKEN_UDID":
            case "PLAYER_REQUEST_TOKEN_FB":
                me = Find(Str(p, 0));
                if (me == null) return new JArray(204);
                if (store.TokenValid(me, Str(p, 1))) return new JArray(200);
                store.NewToken(me);
                store.Save();
                return new JArray(100, me.Token);
            case "SET_PLAYER_NAME_UDID":
            case "SET_PLAYER_NAME_FB":
            {
                if ((code = Auth(out me)) != 0) return new JArray(code);
                string name = Str(p, 2).Trim();
                if (!Regex.IsMatch(name, "^[A-Za-z0-9]{3,12}$")) return new JArray(401);
                if (store.Players.Any(x => x != me && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))) return new JArray(402);
                me.Name = name;
                store.Save();
                return new JArray(100);
            }
            case "GET_PLAYER_NAME_UDID":
                if ((code = Auth(out me)) != 0) return new JArray(code);
                return new JArray(101, me.Name);
            case "DELETE_PLAYER_UDID":
                if ((code = Auth(out me)) != 0) return new JArray(code);
                store.Remove(me);
                store.Save();
                return new JArray(100);
            case "CHEAT_TOURNAMENT_END":
                store.EndPhase();
                store.Save();
                return new JArray(100, store.Phase);
            case "TOURNAMENT_COUNTDOWN":
                return new JArray(store.SecondsLeft);
            case "GET_CURRENT_UPDATE_PHASE":
                return new JArray(store.Phase);
            case "TOURNAMENT_GET_FOR_PHASE_UDID":
                me = store.ByUdid(Str(p, 0));
                return new JArray(101, Rows(store.Ranking((long)p[1]).Take(3), me));
            case "TOURNAMENT_GET_UDID":
            case "TOURNAMENT_GET_FB":
                return new JArray(101, Around(store.Ranking(store.Phase), Find(Str(p, 0))));
            case "SCOREBOARD_REQUEST_GLOBAL":
            {
                var all = store.Ranking(store.Phase);
                return all.Count == 0 ? new JArray("BlankScoreboard") : new JArray("FoundScoreboard", Rows(all, null));
            }
            case "SCOREBOARD_UPDATE_UDID":
            case "SCOREBOARD_UPDATE_FB":
                if ((code = Auth(out me)) != 0) return new JArray(code);
                store.AddScore(me, (int)p[2], p.Count > 3 ? (int)p[3] : 0);
                store.Save();
                return new JArray(100);
            case "SCOREBOARD_GETSCORE_UDID":
            case "SCOREBOARD_GETSCORE_FB":
            {
                if ((code = Auth(out me)) != 0) return new JArray(code);
                long phase = store.Phase;
                PhaseScore s = me.Scores.Find(x => x.Phase == phase);
                return s == null ? new JArray(403) : new JArray(100, s.Score);
            }
            case "SCOREBOARD_FRIENDS_FB":
            {
                me = store.ByFacebook(Str(p, 0));
                if (me == null) return new JArray(204);
                var ids = new HashSet<string>((p.Count > 1 ? p[1] as JArray : null)?.Select(x => x.ToString()) ?? Enumerable.Empty<string>());
                var rows = new JArray();
                int rank = 0;
                foreach (Player f in store.Players.Where(x => x == me || (x.FacebookId != null && ids.Contains(x.FacebookId)))
                             .Where(x => x.BestScore >= 0 || x == me).OrderByDescending(x => x.BestScore))
                    rows.Add(new JObject { ["rank"] = ++rank, ["plane_id"] = f.PlaneId, ["player_name"] = f.Name, ["best_score"] = Math.Max(0, f.BestScore), ["is_me"] = f == me, ["facebook_id"] = f.FacebookId });
                return new JArray(100, rows);
            }
            case "EVENTCHECK":
                return events;
            case "GETVERSIONANDROID":
                return version;
            case "LOCALTIMESTAMP":
                return new JValue((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
        }
        return null;
    }

    static JArray Rows(IEnumerable<(Player player, PhaseScore score)> ranked, Player me, int firstRank = 1)
    {
        var rows = new JArray();
        int rank = firstRank;
        foreach (var (player, score) in ranked)
            rows.Add(new JObject { ["dot"] = false, ["rank"] = rank++, ["plane_id"] = score.PlaneId, ["player_name"] = player.Name, ["score"] = score.Score, ["is_me"] = player == me });
        return rows;
    }

    /// <summary>The board around the player: the first seven, or the top three, a gap, and the player between its neighbours.</summary>
    static JArray Around(List<(Player player, PhaseScore score)> ranked, Player me)
    {
        int at = ranked.FindIndex(x => x.player == me);
        if (at < 6 || ranked.Count <= 7) return Rows(ranked.Take(7), me);
        JArray rows = Rows(ranked.Take(3), me);
        rows.Add(new JObject { ["dot"] = true });
        foreach (JToken row in Rows(ranked.Skip(at - 1).Take(3), me, at)) rows.Add(row);
        return rows;
    }
}
