/*
 * Converts between SimpleJSON nodes and game values: Unity colors, vectors and rotations, int,
 * float and string arrays, string-keyed dictionaries, and objects whose type is picked by a
 * "class" field. It also shrinks JSON against defaults and restores it. Deduplicate and streamline
 * drop fields whose compact JSON text matches a default, while reduplicate and destreamline add
 * missing fields back from the same defaults, so each pair only round-trips when given the same
 * default objects. The dictionary and string parsers return null for null input, but the color,
 * vector and rotation parsers throw for null or wrongly shaped input.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


public class JSONParser
{
    /// <summary>
    /// For each entry of dictionaryToFill that also has an entry in the defaults, fills in the
    /// inner object's missing fields from the default object under the same key; entries with no
    /// default are left as they are.
    /// </summary>
    public static void reduplicateObjectDictionary(JSONClass dictionaryToFill, JSONClass defaultDictionary)
    {
        foreach (string key in dictionaryToFill.GetKeys())
        {
            if (defaultDictionary[key] != null)
            {
                reduplicateObject(dictionaryToFill[key].AsObject, defaultDictionary[key].AsObject);
            }
        }
    }

    /// <summary>
    /// Inverse of reduplicateObjectDictionary: strips each inner object against the default stored
    /// under its own key, and skips keys the defaults lack.
    /// </summary>
    public static void deduplicateObjectDictionary(JSONClass dictionaryToStrip, JSONClass defaultDictionary)
    {
        foreach (string key in dictionaryToStrip.GetKeys())
        {
            if (defaultDictionary[key] != null)
            {
                deduplicateObject(dictionaryToStrip[key].AsObject, defaultDictionary[key].AsObject);
            }
        }
    }

    /// <summary>
    /// Adds every default field that objectToFill lacks; fields already present keep their own
    /// values even when they differ from the default.
    /// </summary>
    public static void reduplicateObject(JSONClass objectToFill, JSONClass defaultObject)
    {
        foreach (string key in defaultObject.GetKeys())
        {
            if (objectToFill[key] == null)
            {
                objectToFill[key] = defaultObject[key];
            }
        }
    }

    /// <summary>
    /// Removes a field only when the default has it and both serialize to the same compact JSON
    /// text, e.g. {"hp":5,"name":"a"} against defaults {"hp":5} leaves {"name":"a"}.
    /// </summary>
    public static void deduplicateObject(JSONClass objectToStrip, JSONClass defaultObject)
    {
        foreach (string key in objectToStrip.GetKeys())
        {
            if (defaultObject[key] != null)
            {
                if (objectToStrip[key].ToJSON(0) == defaultObject[key].ToJSON(0))
                {
                    objectToStrip.Remove(key);
                }
            }
        }
    }

    /// <summary>
    /// Refills elements whose "class" matches the default's class with any default fields they
    /// lack; elements of other classes are untouched, so one call handles one class.
    /// </summary>
    public static void destreamlineObjectArray(JSONArray array, JSONClass defaultObject)
    {
        for (int i = 0; i < array.Count; i++)
        {
            if (array[i]["class"].Value == defaultObject["class"].Value)
            {
                foreach (string key in defaultObject.GetKeys())
                {
                    if (array[i][key] == null)
                    {
                        array[i][key] = defaultObject[key];
                    }
                }
            }
        }
    }

    public static void streamlineObjectArray(JSONArray array, JSONClass defaultObject)
    {
        // Default values are turned into compact JSON text once, outside the element loop; a key
        // the default reports as null is recorded as the text "null", which also matches a field
        // missing from an element.
        Dictionary<string, string> defaultObjectValues = new Dictionary<string, string>();
        foreach (String key in defaultObject.GetKeys())
        {
            if (defaultObject[key] != null) { defaultObjectValues[key] = defaultObject[key].ToJSON(0); }
            else { defaultObjectValues[key] = "null"; }
        }
        // Don't want to remove the class type
        if (defaultObjectValues.ContainsKey("class")) { defaultObjectValues.Remove("class"); }

        // Example: default {"class":"Money","amount":0} turns element
        // {"class":"Money","amount":0,"note":"x"} into {"class":"Money","note":"x"}, while
        // elements with another class keep all their fields.
        for (int i = 0; i < array.Count; i++)
        {
            if (array[i]["class"].Value == defaultObject["class"].Value)
            {
                foreach (string keyString in defaultObjectValues.Keys) {
                    
                    string arrayObjectValue = array[i][keyString] != null ? array[i][keyString].ToJSON(0) : "null";
                    string defaultObjectValue = defaultObjectValues[keyString];

                    if (arrayObjectValue == defaultObjectValue)
                    {
                        array[i].AsObject.Remove(keyString);
                    }                    
                }
            }
        }
    }

    public static string stripComments(string text)
    {
        return Regex.Replace(text, @"(\/\/.*?$)|(\/\*[\S\s]*?\*\/)", string.Empty, RegexOptions.Multiline);
    }

    public static JSONNode serializeStringStringDictionary(Dictionary<string, string> dict)
    {
        // A null dictionary serializes to null rather than to an empty object.
        if (dict == null) { return null; }
        JSONClass result = new JSONClass();
        var dictionaryEnumerator = dict.GetEnumerator();
        while (dictionaryEnumerator.MoveNext())
        {
            result[dictionaryEnumerator.Current.Key.ToString()] = dictionaryEnumerator.Current.Value;
        }

        return result;
    }

    public static Dictionary<string, string> parseStringStringDictionary(JSONNode json)
    {
        // Null input, or a node with no object form, gives null; each value is stored through the
        // node's string conversion.
        if (json == null || json.AsObject == null) { return null; }
        JSONClass tempObject = json.AsObject;
        Dictionary<string, string> result = new Dictionary<string, string>();
        var tempKeys = tempObject.GetKeys();
        var tempKeysEnumerator = tempKeys.GetEnumerator();
        while (tempKeysEnumerator.MoveNext())
        {
            string key = tempKeysEnumerator.Current.ToString();
            result[key] = tempObject[key];
        }

        return result;
    }

    public static JSONNode serializeStringIntDictionary(Dictionary<string, int> dict)
    {
        if (dict == null) { return null; }
        JSONClass result = new JSONClass();
        var dictionaryEnumerator = dict.GetEnumerator();
        while (dictionaryEnumerator.MoveNext())
        {
            result[dictionaryEnumerator.Current.Key.ToString()].AsInt = dictionaryEnumerator.Current.Value;
        }

        return result;
    }

    public static Dictionary<string, int> parseStringIntDictionary(JSONNode json)
    {
        // Follows the same null rules as parseStringStringDictionary, but reads each value through
        // AsInt.
        if (json == null || json.AsObject == null) { return null; }
        JSONClass tempObject = json.AsObject;
        Dictionary<string, int> result = new Dictionary<string, int>();
        var tempKeys = tempObject.GetKeys();
        var tempKeysEnumerator = tempKeys.GetEnumerator();
        while (tempKeysEnumerator.MoveNext())
        {
            string key = tempKeysEnumerator.Current.ToString();
            result[key] = tempObject[key].AsInt;
        }

        return result;
    }

    public static Color parseColor(JSONNode json)
    {
        // Only a JSON array of exactly four numbers in r, g, b, a order is accepted, e.g.
        // [1,0,0,1] is opaque red; anything else, including null, throws.
        if (json is JSONArray)
        {
            float[] colors = parseFloatArray(json.AsArray);
            if (colors != null && colors.Length == 4)
            {
                return new Color(colors[0], colors[1], colors[2], colors[3]);
            }
        }
        throw new Exception("Something does not parse as Color");
    }

    public static JSONNode serializeColor(Color color)
    {
        // Writes [r, g, b, a], the layout parseColor reads back.
        JSONArray result = new JSONArray();
        result[0].AsFloat = color.r;
        result[1].AsFloat = color.g;
        result[2].AsFloat = color.b;
        result[3].AsFloat = color.a;
        return result;
    }

    public static Vector3 parseVector3(JSONNode json)
    {

        // Unlike parseColor, any node whose AsArray is non-null is tried; the array must hold
        // exactly three numbers, x, y, z, or an exception is thrown.
        if (json != null && json.AsArray != null)
        {
            float[] v = parseFloatArray(json.AsArray);
            if (v != null && v.Length == 3)
            {
                return new Vector3(v[0], v[1], v[2]);
            }
        }
        throw new Exception("Something does not parse as Vector3");
    }

    public static JSONNode serializeVector3(Vector3 value)
    {
        JSONArray result = new JSONArray();
        result[0].AsFloat = value.x;
        result[1].AsFloat = value.y;
        result[2].AsFloat = value.z;
        return result;
    }

    public static Vector3 roundVector3(Vector3 value)
    {
        // Each component goes to the nearest whole number, e.g. (1.4, 2.6, -0.6) becomes (1, 3,
        // -1).
        return new Vector3(Mathf.RoundToInt(value.x), Mathf.RoundToInt(value.y), Mathf.RoundToInt(value.z));
    }

    public static Quaternion parseQuaternion(JSONNode json)
    {
        // Rotations are stored as three Euler angles in degrees, not as four quaternion
        // components; any other length throws.
        if (json is JSONArray)
        {
            float[] values = parseFloatArray(json.AsArray);
            if (values.Length == 3)
            {
                return Quaternion.Euler(values[0], values[1], values[2]);
            }
        }
        throw new Exception("Could not parse quaternion. Object is not array or array has invalid length");
    }

    public static JSONNode serializeQuaternion(Quaternion quaternion)
    {

        JSONArray result = new JSONArray();
        // Unity reports eulerAngles in the 0 to 360 range, so a rotation saved as -90 comes back
        // as 270, which is the same rotation.
        Vector3 euler = quaternion.eulerAngles;
        result[0].AsFloat = euler.x;
        result[1].AsFloat = euler.y;
        result[2].AsFloat = euler.z;
        return result;
    }

    public static int[] parseResources(JSONNode json)
    {
        // Non-array input gives null rather than throwing.
        if (json is JSONArray)
        {
            return parseIntArray(json.AsArray);
        }
        return null;
    }

    public static JSONNode serializeResources(int[] resources) {
        return serializeIntArray(resources);
    }

    public static int[] parseIntArray(JSONArray json)
    {
        // The result has one slot per JSON element, each read through AsInt, so [3,0,7] gives
        // {3,0,7}.
        int[] result = new int[json.Count];
        for (int i = 0; i < json.Count; i++)
        {
            result[i] = json[i].AsInt;
        }
        return result;
    }

    public static JSONNode serializeIntArray(int[] array) {
        if (array == null) { return null; }
        JSONArray result = new JSONArray();
        for (int i = 0; i < array.Length; i++)
        {
            result[i].AsInt = array[i];
        }
        return result;
    }

    public static float[] parseFloatArray(JSONArray json)
    {
        // Each element is read through AsFloat; the returned array always has the JSON array's
        // length and is never null, so callers only need their length checks.
        float[] result = new float[json.Count];
        for (int i = 0; i < json.Count; i++)
        {
            result[i] = json[i].AsFloat;
        }
        return result;
    }

    public static string[] parseStringArray(JSONArray json)
    {
        // Null in gives null out; each element becomes its Value string.
        if (json == null) { return null; }
        string[] result = new string[json.Count];
        for (int i = 0; i < json.Count; i++)
        {
            result[i] = json[i].Value;
        }
        return result;
    }

    public static JSONArray serializeStringArray(string[] value)
    {
        if (value == null) { return null; }
        JSONArray result = new JSONArray();
        for (int i = 0; i < value.Length; i++)
        {
            result[i] = value[i];
        }
        return result;
    }

    /// <summary>
    /// Every element is parsed through parseObject, and className, when given, overrides each
    /// element's own "class" field; this pairs with serializeObjectArray(..., true), whose output
    /// has no class fields. Elements that parseObject cannot map come back as null.
    /// </summary>
    public static T[] parseObjectArray<T>(JSONNode json, String className = null)
    {
        if (json == null || json.AsArray == null) { return null; }
        if (json is JSONArray)
        {
            JSONArray jsonArray = json.AsArray;
            T[] returnArray = new T[jsonArray.Count];
            for (int i = 0; i < jsonArray.Count; i++)
            {
                returnArray[i] = (T)(parseObject(jsonArray[i].AsObject, className));
            }
            return returnArray;
        }

        Debug.LogError("Is not an array");
        throw new Exception("Could not parse object array");
    }

    public static JSONArray serializeObjectArray(ISerializable[] array, bool stripClassName = false)
    {
        // Null entries are written as null slots so indices line up with the input; stripClassName
        // removes the "class" field from each element, so reading it back needs a className for
        // parseObjectArray.
        if (array == null) { return null; }
        JSONArray result = new JSONArray();
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] != null)
            {
                result[i] = array[i].ToJSON();
                if (stripClassName)
                {
                    result[i].Remove("class");
                }
            }
            else
            {
                result[i] = null;
            }
        }

        return result;
    }

    public static object parseObject(JSONClass json, String overrideClassName = null)
    {
        if (json == null)
        {
            return null;
        }

        // Without an override, an object that lacks a "class" field gives null.
        if (overrideClassName == null && json["class"] == null) { return null; }

        string className = overrideClassName != null ? overrideClassName : json["class"].Value;
        // The override, when given, wins over the stored class; each case hands the JSON to that
        // type's FromJSON, and any name not listed gives null.
        switch (className)
        {
            case "AllPrerequisites":
                return AllPrerequisites.FromJSON(json);
            case "GameStatePrerequisite":
                return GameStatePrerequisite.FromJSON(json);
            case "MissionPrerequisite":
                return MissionPrerequisite.FromJSON(json);
            case "Money":
                return Money.FromJSON(json);
            case "NeverPrerequisite":
                return NeverPrerequisite.FromJSON(json);
            case "NoPrerequisite":
                return NoPrerequisite.FromJSON(json);
            case "SomePrerequisites":
                return SomePrerequisites.FromJSON(json);
        }
        return null;
    }
}
