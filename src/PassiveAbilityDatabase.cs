/*
 * Keeps passive abilities in a dictionary keyed by name key, with a shared instance created on
 * first access through Instance. The constructor fills the table from code, and Get returns the
 * matching entry or logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveAbilityDatabase
{
    private static PassiveAbilityDatabase _Instance;
    private Dictionary<string, PassiveAbility> Abilities = new Dictionary<string, PassiveAbility>();

    public PassiveAbilityDatabase()
    {
        LoadFromCode();
    }
    public static PassiveAbilityDatabase Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PassiveAbilityDatabase();
            }
            return _Instance;
        }
    }

    private void Add(PassiveAbility ability)
    {
        // The indexer assignment means a second ability with the same key replaces the first
        // instead of throwing.
        Abilities[ability.GetNameKey()] = ability;
    }

    public PassiveAbility Get(string nameKey)
    {
        PassiveAbility ability;
        if (Abilities.TryGetValue(nameKey, out ability))
        {
            return ability;
        }
        else
        {
            GameLogic.DebugLogError("Could not find ability with nameKey (" + nameKey + ")");
            return null;
        }
    }

    private void LoadFromCode()
    {
        Add(new PassiveAbility("PowerOfJustice", 1));
	}
}
