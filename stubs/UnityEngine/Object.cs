// Stand-in for UnityEngine.Object: identity, names, lifetime (Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
namespace UnityEngine {
public class Object {
    public virtual string name { get; set; }
    internal bool destroyed;
    public int GetInstanceID() => GetHashCode();
    public static bool operator ==(Object a, Object b) { bool an = a is null || a.destroyed, bn = b is null || b.destroyed; if (an || bn) return an && bn; return ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name;
}
}
