// Stands in for the game's server: its store of players, tokens, save parts, scores and tournament phases, kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ServerStandIn;
public class Player
{
    public string Udid;
    public string FacebookId;
    public string Token;
    public long TokenTime;
    public string Name = "";
    public Dictionary<string, string> Parts = new Dictionary<string, string>();
    public int BestScore = -1;
    public int PlaneId;
    public List<PhaseScore> Scores = new List<PhaseScore>();
}

public class PhaseScore
{
    public long Phase;
    public int Score;
    public int PlaneId;
    public long Time;
}

public class Store
{
    class Data
    {
        public long Phase = 1;
        public long PhaseEnds;
        public List<Player> Players = new List<Player>();
    }

    public readonly string Path;
    readonly long phaseLength;
    readonly long tokenSeconds;
    readonly Data data;
    public readonly object Lock = new object();

    public Store(string path, long phaseLength, double tokenHours)
    {
        Path = path;
        this.phaseLength = Math.Max(1, phaseLength);
        tokenSeconds = (long)(tokenHours * 3600);
        data = File.Exists(path) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(path)) ?? new Data() : new Data();
        if (data.PhaseEnds == 0) data.PhaseEnds = Now + this.phaseLength;
    }

    public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public void Save()
    {
        string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path + ".tmp", JsonConvert.SerializeObject(data, Formatting.Indented));
        File.Move(Path + ".tmp", Path, true);
    }

    public Player ByUdid(string udid) => string.IsNullOrEmpty(udid) ? null : data.Players.Find(p => p.Udid == udid);
    public Player ByFacebook(string id) => string.IsNullOrEmpty(id) ? null : data.Players.Find(p => p.FacebookId == id);
    public IEnumerable<Player> Players => data.Players;

    public Player Add(string udid)
    {
        var p = new Player { Udid = udid };
        NewToken(p);
        data.Players.Add(p);
        return p;
    }

    public void Remove(Player p) => data.Players.Remove(p);

    public string NewToken(Player p)
    {
        p.Token = Guid.NewGuid().ToString("N");
        p.TokenTime = Now;
        return p.Token;
    }

    public bool TokenValid(Player p, string token) => !string.IsNullOrEmpty(token) && p.Token == token && Now - p.TokenTime < tokenSeconds;

    /// <summary>The running phase; phases that ran out while nobody asked are passed over.</summary>
    public long Phase
    {
        get
        {
            long now = Now;
            if (now >= data.PhaseEnds)
            {
                long passed = (now - data.PhaseEnds) / phaseLength + 1;
                data.Phase += passed;
                data.PhaseEnds += passed * phaseLength;
                Save();
            }
            return data.Phase;
        }
    }

    public long SecondsLeft { get { _ = Phase; return Math.Max(0, data.PhaseEnds - Now); } }

    public void EndPhase()
    {
        data.Phase = Phase + 1;
        data.PhaseEnds = Now + phaseLength;
    }

    /// <summary>A result keeps the best score of the running phase and of all time.</summary>
    public void AddScore(Player p, int score, int planeId)
    {
        long phase = Phase;
        PhaseScore s = p.Scores.Find(x => x.Phase == phase);
        if (s == null) p.Scores.Add(s = new PhaseScore { Phase = phase, Score = -1 });
        if (score > s.Score) { s.Score = score; s.PlaneId = planeId; s.Time = Now; }
        if (score > p.BestScore) { p.BestScore = score; p.PlaneId = planeId; }
    }

    /// <summary>Players with a score in the phase, best first (ties: who got there first).</summary>
    public List<(Player player, PhaseScore score)> Ranking(long phase)
    {
        return data.Players.Select(p => (player: p, score: p.Scores.Find(x => x.Phase == phase)))
            .Where(x => x.score != null).OrderByDescending(x => x.score.Score).ThenBy(x => x.score.Time).ToList();
    }
}
