/*
 * Maps ability names to per-ability settings, an initial cooldown and a target kind, built up by
 * chaining Add calls and read back by name through GetConfig.
 */
using System;
using System.Collections.Generic;

public class AbilityAIAbilityConfig
{
    public int InitialCooldown;
    public AbilityAITarget Target;
}

[Obsolete("This class was designed for real-time creatures and may be wrong now.")]
public class AbilityAIConfig : CreatureConfig
{
    private Dictionary<string, AbilityAIAbilityConfig> nameToConfig;

    public AbilityAIConfig()
    {
        nameToConfig = new Dictionary<string, AbilityAIAbilityConfig>();
    }

    public AbilityAIConfig Add(string name, int initialCooldown, AbilityAITarget target = AbilityAITarget.ENEMY)
    {
        // Adding a name that is already present replaces its earlier settings instead of throwing.
        nameToConfig[name] = new AbilityAIAbilityConfig { InitialCooldown = initialCooldown, Target = target };
        return this;
    }

    public AbilityAIAbilityConfig GetConfig(string name)
    {
        AbilityAIAbilityConfig result = null;
        // An unknown name yields null, so callers must check the result.
        if ( nameToConfig.TryGetValue(name, out result) )
        {
            return result;
        }
        return null;
    }
}
