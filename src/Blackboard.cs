/*
 * Stores typed values by property name in one untyped dictionary. On the first Get of a name, Get
 * writes the property's default into the dictionary, so a default factory runs once per name until
 * Set replaces the value. Two properties that share a Name share one slot, and Get's cast throws
 * if their types differ.
 */
using System;
using System.Collections.Generic;

public class Blackboard
{
    private Dictionary<string, object> _dict = new Dictionary<string, object>();

    public T Get<T>(BlackboardProperty<T> property)
    {
        if (!_dict.ContainsKey(property.Name))
            _dict[property.Name] = property.GetDefault();
        return (T)_dict[property.Name];
    }

    public void Set<T>(BlackboardProperty<T> property, T value)
    {
        _dict[property.Name] = value;
    }
}

public class BlackboardProperty<T>
{
    public string Name { get; set; }
    private Func<T> _createDefaultValueFunc;

    public BlackboardProperty(string name)
        : this(name, default(T))
    {
    }

    public BlackboardProperty(string name, T defaultValue)
    {
        Name = name;
        _createDefaultValueFunc = () => defaultValue;
    }

    public BlackboardProperty(string name, Func<T> createDefaultValueFunc)
    {
        Name = name;
        _createDefaultValueFunc = createDefaultValueFunc;
    }

    /// <summary>
    /// A property built without a name gets a fresh GUID string, so each such instance has its own
    /// slot.
    /// </summary>
    public BlackboardProperty()
        : this(System.Guid.NewGuid().ToString())
    {
    }

    public T GetDefault()
    {
        return _createDefaultValueFunc();
    }
}
