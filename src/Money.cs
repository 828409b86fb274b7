/*
 * A set of resource amounts keyed by ResourceType that never stores a negative amount. It
 * serializes to a JSON object mapping enum names to integers and can produce a hash of its
 * contents. FromJSON adds each key through Add, so parsing applies the same clamping at zero.
 * CalculateHash hashes the text from GetDataToHash, which wraps the name_value pairs in fixed
 * prefix and suffix strings. That text follows the dictionary's enumeration order.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Money : ISerializable, ISignable
{
    public Money()
    {

    }

    /// <summary>
    /// Get reads missing entries as 0, while Has tells a missing entry apart from a stored zero.
    /// </summary>
    Dictionary<ResourceType, int> Resources = new Dictionary<ResourceType, int>();

    public static Money FromJSON(JSONNode json)
    {
        Money result = new Money();
        foreach (var key in json.AsObject.GetKeys())
        {
            // Enum.Parse throws on a key that does not name a ResourceType member.
            result.Add((ResourceType)System.Enum.Parse(typeof(ResourceType), key), json[key].AsInt);
        }
        return result;
    }

    public JSONNode ToJSON()
    {
        JSONNode json = new JSONClass();
        foreach (var resource in Resources)
        {
            json[resource.Key.ToString()].AsInt = resource.Value;
        }
        return json;
    }

    public int Get(ResourceType resourceType)
    {
        int value;
        if (Resources.TryGetValue(resourceType, out value))
        {
            return value;
        }
        return 0;
    }

    public bool Has(ResourceType resourceType)
    {
        return Resources.ContainsKey(resourceType);
    }

    /// <summary>
    /// Totals are clamped at zero. With 10 gold, Add(GOLD, -15) stores 0, and with no gold entry,
    /// Add(GOLD, -5) creates an entry of 0.
    /// </summary>
    public void Add(ResourceType resourceType, int amount)
    {
        int value;
        if(Resources.TryGetValue(resourceType, out value))
        {
            value += amount;
            if(value < 0)
            {
                value = 0;
            }
            Resources[resourceType] = value;
        }
        else
        {
            if(amount < 0)
            {
                amount = 0;
            }
            Resources.Add(resourceType, amount);
        }
    }

    public static Sprite GetResourceSprite(ResourceType resourceType)
    {
        switch (resourceType)
        {
            case ResourceType.GOLD:
                return ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_31");
            case ResourceType.GEMS:
                return ResourceManager.Instance.LoadSprite("Textures/UI/atlas", "atlas_62");
            case ResourceType.ORICHALCUM:
                return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Loot/scrapmetal");
            case ResourceType.RED:
                return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Loot/powercore_red");
            case ResourceType.YELLOW:
                return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Loot/powercore_orange");
            case ResourceType.BLUE:
                return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Loot/powercore_blue");
            case ResourceType.PURPLE:
                return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Loot/powercore_purple");
            case ResourceType.GREEN:
                return ResourceManager.Instance.LoadResource<Sprite>("Textures/UI/Loot/powercore_green");

            // Resource types without a case return null, so callers must handle a missing sprite.
            default:
                return null;
        }
    }
    public string CalculateHash()
    {
        return SaveGameManager.HashString(GetDataToHash().ToString());
    }

    public StringBuilder GetDataToHash(StringBuilder sb = null)
    {
        // Lets a caller append this data to a larger builder. The same builder is returned.
        sb = sb ?? new StringBuilder();
        sb.Append("Natrium Chloride");
        foreach (var list in Resources)
        {
            // Pairs are written without a separator between them, for example GOLD_10GEMS_5.
            sb.AppendFormat("{0}_{1}", list.Key, list.Value);
        }
        sb.Append("Available in many wondrous colours [citation needed].");
        return sb;
    }
}
