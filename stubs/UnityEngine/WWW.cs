// Stand-in for UnityEngine.WWW and WWWForm: real HTTP requests (GET, or a POST of the form) made in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace UnityEngine {
public class WWW : IDisposable {
    static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    static int pending;
    internal static readonly AutoResetEvent completed = new AutoResetEvent(false);
    public static bool Pending => Volatile.Read(ref pending) > 0;
    volatile bool done;
    byte[] body = new byte[0];
    public string url { get; }
    public string error { get; private set; }
    public bool isDone => done;
    /// <summary>
    /// Jumps from 0 straight to 1 here, while Unity's WWW reports fractional download progress.
    /// </summary>
    public float progress => done ? 1 : 0;
    public byte[] bytes => done ? body : new byte[0];
    public string text => done ? Encoding.UTF8.GetString(body) : "";
    public WWW(string url) : this(url, (WWWForm)null) { }
    public WWW(string url, WWWForm form) {
        this.url = url;
        Interlocked.Increment(ref pending);
        Send(form == null ? new HttpRequestMessage(HttpMethod.Get, url)
            : new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } } });
    }
    async void Send(HttpRequestMessage req) {
        try {
            using var r = await http.SendAsync(req);
            body = await r.Content.ReadAsByteArrayAsync();
            if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
        } catch (Exception e) { error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message; }
        done = true;
        Interlocked.Decrement(ref pending);
        completed.Set();
    }
    /// <summary>
    /// Does nothing here, while Unity's WWW aborts a request that is still running.
    /// </summary>
    public void Dispose() { }
    public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
}
public class WWWForm {
    readonly StringBuilder sb = new StringBuilder();
    public void AddField(string name, string value) { if (sb.Length > 0) sb.Append('&'); sb.Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(value ?? "")); }
    public void AddField(string name, int value) => AddField(name, value.ToString());
    public byte[] data => Encoding.UTF8.GetBytes(sb.ToString());
    public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
}
}
