// Stands in for the game's server: listens for the game's TCP frames (%%{json}##) and answers them from a JSON store.
// Settings: a command-line option (--name value or --name=value; a bare number is the port) or else an environment variable:
//   --port        GAME_SERVER_PORT         6969                        port, on all interfaces (IPv6 dual mode)
//   --data        GAME_SERVER_DATA         ./server-data/players.json  the store of players and the tournament
//   --version     GAME_SERVER_VERSION      1.0.0.0                     the current client version (GETVERSIONANDROID)
//   --events      GAME_SERVER_EVENTS       1:0                         event flags (EVENTCHECK): id:state pairs, comma-separated, state 1 = on
//   --tournament  GAME_SERVER_TOURNAMENT   604800                      length of one tournament phase, in seconds
//   --token-hours GAME_SERVER_TOKEN_HOURS  24                          how long a token stays valid before it must be renewed
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn;

public static class Program
{
    static readonly Dictionary<string, string> options = new Dictionary<string, string>();

    public static void Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            if (!a.StartsWith("--")) { options["port"] = a; continue; }
            int eq = a.IndexOf('=');
            if (eq > 0) options[a.Substring(2, eq - 2)] = a.Substring(eq + 1);
            else if (i + 1 < args.Length) options[a.Substring(2)] = args[++i];
        }
        var server = new Server(int.Parse(Setting("port", "GAME_SERVER_PORT", "6969")), Setting("data", "GAME_SERVER_DATA", "./server-data/players.json"),
            Setting("version", "GAME_SERVER_VERSION", "1.0.0.0"), Setting("events", "GAME_SERVER_EVENTS", "1:0"),
            long.Parse(Setting("tournament", "GAME_SERVER_TOURNAMENT", "604800")),
            double.Parse(Setting("token-hours", "GAME_SERVER_TOKEN_HOURS", "24"), System.Globalization.CultureInfo.InvariantCulture));
        server.Start();
        Thread.Sleep(Timeout.Infinite);
    }

    static string Setting(string option, string env, string fallback)
    {
        if (options.TryGetValue(option, out string v)) return v;
        v = Environment.GetEnvironmentVariable(env);
        return string.IsNullOrEmpty(v) ? fallback : v;
    }
}

/// <summary>The server: accepts clients on its port, one thread each, until Stop.</summary>
public class Server
{
    public readonly int Port;
    readonly Store store;
    readonly Commands commands;
    TcpListener listener;
    readonly List<TcpClient> clients = new List<TcpClient>();

    public Server(int port, string dataPath, string version = "1.0.0.0", string events = "1:0", long tournamentSeconds = 604800, double tokenHours = 24)
    {
        Port = port;
        store = new Store(dataPath, tournamentSeconds, tokenHours);
        commands = new Commands(store, version, events);
    }

    public void Start()
    {
        try
        {
            listener = new TcpListener(IPAddress.IPv6Any, Port);
            listener.Server.DualMode = true;
            listener.Start();
        }
        catch (SocketException)
        {
            listener = new TcpListener(IPAddress.Any, Port);
            listener.Start();
        }
        Console.WriteLine($"Game server stand-in listening on port {Port}, store {store.Path}");
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
        lock (clients) foreach (TcpClient c in clients) c.Close();
    }

    void Accept()
    {
        int n = 0;
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                lock (clients) clients.Add(client);
                int id = ++n;
                new Thread(() => Serve(client, id)) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { }
    }

    /// <summary>One client: reads frames (several in one read, or one split across reads) and answers each in turn.</summary>
    void Serve(TcpClient client, int n)
    {
        string who = $"#{n} {client.Client.RemoteEndPoint}";
        Console.WriteLine($"{who} connected");
        var pending = new StringBuilder();
        Decoder decoder = Encoding.UTF8.GetDecoder();
        byte[] buffer = new byte[32768];
        char[] chars = new char[32768];
        try
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0));
                    foreach (JObject frame in TakeFrames(pending))
                    {
                        JObject reply = commands.Handle(frame, who);
                        byte[] bytes = Encoding.UTF8.GetBytes("%%" + reply.ToString(Formatting.None) + "##");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    if (pending.Length > 16 * 1024 * 1024) pending.Clear();
                }
            }
        }
        catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException) { }
        Console.WriteLine($"{who} disconnected");
    }

    /// <summary>Removes every whole frame from the front of the text; a frame ends at the first ## after which its body parses.</summary>
    static List<JObject> TakeFrames(StringBuilder pending)
    {
        var frames = new List<JObject>();
        string text = pending.ToString();
        int start = text.IndexOf("%%", StringComparison.Ordinal);
        while (start >= 0)
        {
            JObject frame = null;
            int end = text.IndexOf("##", start + 2, StringComparison.Ordinal);
            for (; end >= 0; end = text.IndexOf("##", end + 1, StringComparison.Ordinal))
            {
                try { frame = JObject.Parse(text.Substring(start + 2, end - start - 2)); break; }
                catch (JsonReaderException) { }
            }
            if (frame == null)
            {
                // No ## closes a parsable body yet: wait for more, unless a new frame already starts after a ## (drop the bad one).
                int first = text.IndexOf("##", start + 2, StringComparison.Ordinal);
                int again = first < 0 ? -1 : text.IndexOf("%%", first + 2, StringComparison.Ordinal);
                if (again < 0) break;
                Console.WriteLine("dropped a frame that is not JSON");
                text = text.Substring(again);
                start = 0;
                continue;
            }
            frames.Add(frame);
            text = text.Substring(end + 2);
            start = text.IndexOf("%%", StringComparison.Ordinal);
        }
        pending.Clear().Append(start >= 0 ? text.Substring(start) : text.Length > 1 && text.EndsWith("%") ? "%" : "");
        return frames;
    }
}
