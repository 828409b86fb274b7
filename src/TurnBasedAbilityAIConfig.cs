/*
 * Holds a target property and ability names for TurnBasedAbilityAI; the params names are copied
 * into AbilityNames in order, duplicates included.
 */
using System.Collections.Generic;

public class TurnBasedAbilityAIConfig : CreatureConfig
{
    public List<string> AbilityNames = new List<string>();
    public BlackboardProperty<Creature> Target;

    public TurnBasedAbilityAIConfig(BlackboardProperty<Creature> target, params string[] names)
    {
        Target = target;
        for ( int i = 0; i < names.Length; i++ )
        {
            AbilityNames.Add(names[i]);
        }
    }
}
