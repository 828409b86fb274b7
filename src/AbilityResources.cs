/*
 * Holds a count for each ability resource type in an array indexed by the enum's values, and
 * supports totals, adding, copying and JSON conversion. The constructor takes six colours and
 * leaves AP at zero, so AP changes only through AddResource or FromJSON.
 */
using System;
using SimpleJSON;

public class AbilityResources
{
    private static readonly AbilityResource[] Types = { AbilityResource.RED, AbilityResource.YELLOW, AbilityResource.GREEN, AbilityResource.BLUE, AbilityResource.PURPLE, AbilityResource.COLOURLESS, AbilityResource.AP };
    /// <summary>
    /// One slot per enum value, NONE included; NONE's slot is never written, because AddResource
    /// rejects NONE and Types leaves it out.
    /// </summary>
    private int[] Amounts = new int[Enum.GetValues(typeof(AbilityResource)).Length];

    /// <summary>
    /// Builds a fresh zero object on each read, so a caller that adds to it changes nothing shared.
    /// </summary>
    public static AbilityResources EMPTY { get { return new AbilityResources(0, 0, 0, 0, 0, 0); } }

    public AbilityResources(int red, int yellow, int green, int blue, int purple, int colourless)
    {
        Amounts[(int)AbilityResource.RED] = red;
        Amounts[(int)AbilityResource.YELLOW] = yellow;
        Amounts[(int)AbilityResource.GREEN] = green;
        Amounts[(int)AbilityResource.BLUE] = blue;
        Amounts[(int)AbilityResource.PURPLE] = purple;
        Amounts[(int)AbilityResource.COLOURLESS] = colourless;
    }

    public int Total
    {
        get
        {
            int total = 0;
            // Sums the seven real types, AP included, and skips NONE.
            foreach (AbilityResource type in Types)
            {
                total += Amounts[(int)type];
            }
            return total;
        }
    }

    public int GetResource(AbilityResource type)
    {
        return Amounts[(int)type];
    }

    /// Returns false if the amount did not change.
    public bool AddResource(AbilityResource type, int amount, bool clampAtZero = true)
    {
        if (type == AbilityResource.NONE) { return false; }
        int old = Amounts[(int)type];
        // With clamping a count never drops below zero: 2 plus -5 gives 0, or -3 when clampAtZero
        // is false.
        Amounts[(int)type] = clampAtZero ? Math.Max(0, old + amount) : old + amount;
        return Amounts[(int)type] != old;
    }

    public AbilityResources Clone()
    {
        AbilityResources clone = new AbilityResources(0, 0, 0, 0, 0, 0);
        // Copies the whole count array, so the clone and the original change independently
        // afterwards.
        Array.Copy(Amounts, clone.Amounts, Amounts.Length);
        return clone;
    }

    public JSONNode ToJSON()
    {
        JSONNode data = new JSONClass();
        foreach (AbilityResource type in Types)
        {
            // Keys are the enum names, such as "RED" and "AP", and FromJSON reads the same keys
            // back.
            data[type.ToString()].AsInt = Amounts[(int)type];
        }
        return data;
    }

    public static AbilityResources FromJSON(JSONClass json)
    {
        AbilityResources resources = new AbilityResources(0, 0, 0, 0, 0, 0);
        foreach (AbilityResource type in Types)
        {
            resources.Amounts[(int)type] = json[type.ToString()].AsInt;
        }
        return resources;
    }
}
