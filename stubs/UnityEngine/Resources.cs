// Stand-in for UnityEngine.Resources: a real file under ./Resources/ (text -> TextAsset) if one stands there,
// else a blank asset of the asked type (a GameObject is a blank placeholder prefab), which the start may fill in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
namespace UnityEngine {
public static class Resources {
    static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
    /// Called with each blank asset made and its path, so the start can give it the content it stands for.
    public static Action<string, Object> BlankMade;
    static string Root => Path.Combine(Directory.GetCurrentDirectory(), "Resources");
    static string Rel(string f) => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/');
    static IEnumerable<string> Files() => Directory.Exists(Root) ? Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories) : new string[0];
    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    public static Object Load(string path, Type t) {
        var key = (path.ToLowerInvariant(), t);
        if (cache.TryGetValue(key, out var o) && o) return o;
        var file = Files().FirstOrDefault(f => string.Equals(Rel(f), path, StringComparison.OrdinalIgnoreCase));
        o = cache[key] = Make(path, t, file);
        if (file == null) BlankMade?.Invoke(path, o);
        return o;
    }
    public static T[] LoadAll<T>(string path) where T : Object {
        var dir = Files().Where(f => Rel(f).StartsWith(path.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase)).ToList();
        return dir.Count > 0 ? dir.Select(f => (T)Make(Rel(f), typeof(T), f)).ToArray() : new[] { Load<T>(path) };
    }
    static Object Make(string path, Type t, string file) {
        string name = path.Split('/').Last();
        if (file != null && (t == typeof(Object) || t == typeof(TextAsset))) return new TextAsset(File.ReadAllText(file)) { name = name };
        if (t == typeof(Object) || t == typeof(GameObject)) return GameObject.Placeholder(name, null, false);
        if (typeof(Component).IsAssignableFrom(t)) return GameObject.Placeholder(name, null, false).GetComponent(t);
        var ctor = t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        var o = (Object)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t));
        o.name = name;
        return o;
    }
}
}
