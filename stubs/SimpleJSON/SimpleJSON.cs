// Stand-in for the SimpleJSON node library (JSON.Parse, JSONNode, JSONClass, JSONArray, JSONData),
// written from the game's calls. Emits standard JSON; parsed values keep their type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public enum JSONKind { String, Number, Bool, Null }

    public abstract class JSONNode
    {
        static readonly CultureInfo CI = CultureInfo.InvariantCulture;

        public virtual JSONNode this[string key] { get { return new JSONLazy(this, key); } set { } }
        public virtual JSONNode this[int index] { get { return new JSONLazy(this, null); } set { } }
        public virtual int Count { get { return 0; } }
        public virtual string Value { get { return ""; } set { SetData(value, value == null ? JSONKind.Null : JSONKind.String); } }
        internal virtual void SetData(string text, JSONKind kind) { }

        public virtual void Add(JSONNode item) { }
        public virtual JSONNode Remove(string key) { return null; }
        public virtual IEnumerable<string> GetKeys() { return new List<string>(); }
        public virtual IEnumerable<JSONNode> Children { get { return new List<JSONNode>(); } }
        public IEnumerator<JSONNode> GetEnumerator() { return Children.GetEnumerator(); }

        public virtual JSONClass AsObject { get { return null; } }
        public virtual JSONArray AsArray { get { return null; } }

        public virtual int AsInt
        {
            get
            {
                int i; double d;
                if (int.TryParse(Value, NumberStyles.Integer, CI, out i)) return i;
                // Text with a fraction falls back to the double parse and is truncated, so "2.7"
                // gives 2 and "-2.7" gives -2, whereas the library's AsInt uses only int.TryParse
                // and gives 0 for both.
                return double.TryParse(Value, NumberStyles.Float, CI, out d) ? (int)d : 0;
            }
            set { SetData(value.ToString(CI), JSONKind.Number); }
        }
        public virtual float AsFloat
        {
            get { float f; return float.TryParse(Value, NumberStyles.Float, CI, out f) ? f : 0f; }
            set { SetData(value.ToString(CI), JSONKind.Number); }
        }
        public virtual bool AsBool
        {
            get
            {
                bool b; double d; string v = Value;
                if (bool.TryParse(v, out b)) return b;
                // Numeric text is true only when non-zero, so "0" reads false and "0.5" reads true
                // here, whereas the library returns true for any non-empty text that bool.TryParse
                // rejects, "0" included.
                if (double.TryParse(v, NumberStyles.Float, CI, out d)) return d != 0;
                return !string.IsNullOrEmpty(v);
            }
            set { SetData(value ? "true" : "false", JSONKind.Bool); }
        }

        public abstract void Write(StringBuilder sb);
        /// <summary>
        /// prefix is ignored and the output is always one compact line, whereas the library's
        /// ToJSON indents nested members by prefix over several lines.
        /// </summary>
        public virtual string ToJSON(int prefix) { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        public override string ToString() { return ToJSON(0); }

        internal virtual bool IsNull { get { return false; } }
        static bool Nullish(object o) { return o is null || (o is JSONNode n && n.IsNull); }

        public static bool operator ==(JSONNode a, object b)
        {
            bool an = Nullish(a), bn = Nullish(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        internal static void Escape(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static JSONNode Parse(string text) { return new JSONReader(text).ReadRoot(); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
    }

    public class JSONData : JSONNode
    {
        string text;
        JSONKind kind;
        public JSONData(string value) { SetData(value, value == null ? JSONKind.Null : JSONKind.String); }
        internal JSONData(string value, JSONKind kind) { SetData(value, kind); }
        public override string Value { get { return kind == JSONKind.Null ? "" : text; } }
        internal override void SetData(string t, JSONKind k) { text = t; kind = t == null ? JSONKind.Null : k; }
        internal override bool IsNull { get { return kind == JSONKind.Null; } }
        public override void Write(StringBuilder sb)
        {
            if (kind == JSONKind.String) Escape(sb, text); else sb.Append(kind == JSONKind.Null ? "null" : text);
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> map = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get { JSONNode n; return map.TryGetValue(key, out n) ? n : new JSONLazy(this, key); }
            set
            {
                if (!map.ContainsKey(key)) keys.Add(key);
                map[key] = ReferenceEquals(value, null) ? new JSONData(null) : value;
            }
        }
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < keys.Count ? map[keys[index]] : new JSONLazy(this, null); }
            set { if (index >= 0 && index < keys.Count) this[keys[index]] = value; }
        }
        public override int Count { get { return keys.Count; } }
        public void Add(string key, JSONNode item) { this[key] = item; }
        public override JSONNode Remove(string key)
        {
            JSONNode n;
            if (!map.TryGetValue(key, out n)) return null;
            map.Remove(key);
            keys.Remove(key);
            return n;
        }
        public override IEnumerable<string> GetKeys() { return new List<string>(keys); }
        public override IEnumerable<JSONNode> Children { get { var l = new List<JSONNode>(); foreach (var k in keys) l.Add(map[k]); return l; } }
        public override JSONClass AsObject { get { return this; } }
        public override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                Escape(sb, keys[i]);
                sb.Append(':');
                map[keys[i]].Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < list.Count ? list[index] : new JSONLazy(this, null); }
            set
            {
                if (ReferenceEquals(value, null)) value = new JSONData(null);
                if (index >= 0 && index < list.Count) list[index] = value; else list.Add(value);
            }
        }
        public override int Count { get { return list.Count; } }
        public override void Add(JSONNode item) { list.Add(ReferenceEquals(item, null) ? new JSONData(null) : item); }
        public override IEnumerable<JSONNode> Children { get { return new List<JSONNode>(list); } }
        public override JSONArray AsArray { get { return this; } }
        public override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                list[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    // A missing key or index: reads as null/empty; setting through it adds it to its parent.
    internal class JSONLazy : JSONNode
    {
        JSONNode parent, attached;
        readonly string key;
        int slot = -1;

        public JSONLazy(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        JSONNode Set(JSONNode v)
        {
            if (parent is JSONLazy l) parent = l.Make(key != null ? (JSONNode)new JSONClass() : new JSONArray());
            if (key != null) parent[key] = v;
            else if (slot >= 0) parent[slot] = v;
            else if (parent is JSONArray) { parent.Add(v); slot = parent.Count - 1; }
            return attached = v;
        }
        JSONNode Make(JSONNode container)
        {
            if (attached is object && attached.GetType() == container.GetType()) return attached;
            return Set(container);
        }

        internal override bool IsNull { get { return attached is null || attached.IsNull; } }
        public override JSONNode this[string k]
        {
            get { return attached is object ? attached[k] : new JSONLazy(this, k); }
            set { Make(new JSONClass())[k] = value; }
        }
        public override JSONNode this[int i]
        {
            get { return attached is object ? attached[i] : new JSONLazy(this, null); }
            set { Make(new JSONArray())[i] = value; }
        }
        public override int Count { get { return attached is object ? attached.Count : 0; } }
        public override string Value { get { return attached is object ? attached.Value : ""; } }
        internal override void SetData(string text, JSONKind kind)
        {
            if (attached is JSONData) attached.SetData(text, kind); else Set(new JSONData(text, kind));
        }
        public override void Add(JSONNode item) { Make(new JSONArray()).Add(item); }
        public override JSONNode Remove(string k) { return attached is object ? attached.Remove(k) : null; }
        public override IEnumerable<string> GetKeys() { return attached is object ? attached.GetKeys() : base.GetKeys(); }
        public override IEnumerable<JSONNode> Children { get { return attached is object ? attached.Children : base.Children; } }
        /// <summary>
        /// AsObject and AsArray attach an empty container to the parent, as the library does, but
        /// AsInt, AsFloat and AsBool only read 0, 0 and false from the empty Value, whereas the
        /// library's lazy node also stores a default value into the parent on those reads.
        /// </summary>
        public override JSONClass AsObject { get { return (JSONClass)Make(new JSONClass()); } }
        public override JSONArray AsArray { get { return (JSONArray)Make(new JSONArray()); } }
        public override void Write(StringBuilder sb) { if (attached is object) attached.Write(sb); else sb.Append("null"); }
    }

    internal class JSONReader
    {
        readonly string s;
        int p;
        public JSONReader(string text) { s = text ?? ""; }

        public JSONNode ReadRoot()
        {
            Skip();
            if (p >= s.Length) return null;
            JSONNode n = Read();
            Skip();
            if (p < s.Length) throw Error("trailing text");
            return n;
        }

        Exception Error(string what) { return new FormatException("JSON parse error at " + p + ": " + what); }
        void Skip() { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }
        void Expect(char c) { Skip(); if (p >= s.Length || s[p] != c) throw Error("expected '" + c + "'"); p++; }

        JSONNode Read()
        {
            Skip();
            if (p >= s.Length) throw Error("unexpected end");
            char c = s[p];
            if (c == '{')
            {
                p++;
                var o = new JSONClass();
                Skip();
                if (p < s.Length && s[p] == '}') { p++; return o; }
                while (true)
                {
                    Skip();
                    string k = ReadString();
                    Expect(':');
                    o[k] = Read();
                    Skip();
                    if (p < s.Length && s[p] == ',') { p++; continue; }
                    Expect('}');
                    return o;
                }
            }
            if (c == '[')
            {
                p++;
                var a = new JSONArray();
                Skip();
                if (p < s.Length && s[p] == ']') { p++; return a; }
                while (true)
                {
                    a.Add(Read());
                    Skip();
                    if (p < s.Length && s[p] == ',') { p++; continue; }
                    Expect(']');
                    return a;
                }
            }
            if (c == '"') return new JSONData(ReadString(), JSONKind.String);
            if (Word("true")) return new JSONData("true", JSONKind.Bool);
            if (Word("false")) return new JSONData("false", JSONKind.Bool);
            // A JSON null yields a Null-kind node whose Value is "", which writes back as null and
            // compares equal to null, whereas the library keeps the bare word as the text "null".
            if (Word("null")) return new JSONData(null);
            int start = p;
            while (p < s.Length && "+-0123456789.eE".IndexOf(s[p]) >= 0) p++;
            double d;
            string num = s.Substring(start, p - start);
            // Any other bare text, or an empty token, throws FormatException with the position, as
            // does text after the root value, whereas the library's parser accepts unquoted words
            // as string values.
            if (num.Length == 0 || !double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) throw Error("bad value");
            return new JSONData(num, JSONKind.Number);
        }

        bool Word(string w)
        {
            if (string.CompareOrdinal(s, p, w, 0, w.Length) != 0) return false;
            p += w.Length;
            return true;
        }

        string ReadString()
        {
            if (p >= s.Length || s[p] != '"') throw Error("expected string");
            p++;
            var sb = new StringBuilder();
            while (true)
            {
                if (p >= s.Length) throw Error("unterminated string");
                char c = s[p++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (p >= s.Length) throw Error("unterminated string");
                char e = s[p++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (p + 4 > s.Length) throw Error("bad escape");
                        sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        p += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
