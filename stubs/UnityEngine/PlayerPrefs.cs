// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file (env PLAYERPREFS_PATH, default ./playerprefs.json; or PlayerPrefs.FilePath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
namespace UnityEngine {
public static class PlayerPrefs {
    class Data { public Dictionary<string, string> s = new(); public Dictionary<string, int> i = new(); public Dictionary<string, float> f = new(); }
    static readonly JsonSerializerOptions opt = new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
    static Data d;
    static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";
    public static string FilePath { get => path; set { path = value; Reload(); } }
    static Data D { get { if (d == null) Reload(); return d; } }
    internal static void Reload() => d = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path), opt) : new Data();
    static void Del(string k) { D.s.Remove(k); D.i.Remove(k); D.f.Remove(k); }
    public static void SetString(string k, string v) { Del(k); D.s[k] = v; }
    public static void SetInt(string k, int v) { Del(k); D.i[k] = v; }
    public static void SetFloat(string k, float v) { Del(k); D.f[k] = v; }
    public static string GetString(string k) => GetString(k, "");
    public static string GetString(string k, string def) => D.s.TryGetValue(k, out var v) ? v : def;
    public static int GetInt(string k) => GetInt(k, 0);
    public static int GetInt(string k, int def) => D.i.TryGetValue(k, out var v) ? v : def;
    public static float GetFloat(string k) => GetFloat(k, 0);
    public static float GetFloat(string k, float def) => D.f.TryGetValue(k, out var v) ? v : def;
    public static bool HasKey(string k) => D.s.ContainsKey(k) || D.i.ContainsKey(k) || D.f.ContainsKey(k);
    public static void DeleteAll() => d = new Data();
    /// <summary>
    /// Only this call writes the file in this stub, whereas Unity also writes PlayerPrefs by itself
    /// when the application quits.
    /// </summary>
    public static void Save() {
        var dir = Path.GetDirectoryName(Path.GetFullPath(path));
        Directory.CreateDirectory(dir);
        File.WriteAllText(path, JsonSerializer.Serialize(D, opt));
    }
}
}
