// Stands in for the engine's WWW, WWWForm and Ping: real HTTP requests and ICMP echoes from this machine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        // The form as the engine posts it: url-encoded name=value pairs.
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                    sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] _bytes = new byte[0];
        string _error;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        async Task Fetch(string u)
        {
            try
            {
                var uri = new Uri(u);
                if (uri.Scheme != "http" && uri.Scheme != "https") { _error = "Unsupported URL: " + u; return; }
                using (var resp = await client.GetAsync(uri).ConfigureAwait(false))
                {
                    _bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        public bool isDone { get { return task.IsCompleted; } }
        // A coroutine that yields the download waits until it is done.
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? _error : null; } }
        public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(_bytes) : ""; } }
        public float progress { get { return isDone ? 1f : 0f; } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

        public void Dispose() { }
    }

    public partial class Ping
    {
        readonly Task<int> task;

        public string ip { get; private set; }

        public Ping(string address)
        {
            ip = address;
            task = Send(address);
        }

        // The round trip in whole milliseconds, rounded up, so a reply always counts as more than 0.
        static async Task<int> Send(string address)
        {
            try
            {
                using (var p = new System.Net.NetworkInformation.Ping())
                {
                    var sw = Stopwatch.StartNew();
                    var reply = await p.SendPingAsync(address, 4000).ConfigureAwait(false);
                    sw.Stop();
                    if (reply.Status != System.Net.NetworkInformation.IPStatus.Success) return -1;
                    return (int)Math.Ceiling(Math.Max(reply.RoundtripTime, sw.Elapsed.TotalMilliseconds));
                }
            }
            catch (Exception) { return -1; }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public int time { get { return task.IsCompleted ? task.Result : -1; } }

        public void DestroyPing() { }
    }
}
