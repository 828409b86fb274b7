/*
 * Builds a tree from a TurnBasedAbilityAIConfig. A random enemy and a random friend are selected
 * first, then a selector with random choice turned on holds one ability node per configured name,
 * each aimed at the config's target property.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class TurnBasedAbilityAI : TurnBasedAI
{
    public TurnBasedAbilityAI(TurnBasedAbilityAIConfig config)
    {
        // A null config fails at once with ArgumentException instead of a null dereference when
        // AbilityNames is read.
        if ( config == null )
        {
            throw new ArgumentException("Config must not be null in constructor of TurnBasedAbilityAI");
        }
        
        AddNode(new SelectRandomEnemyAINode());
        AddNode(new SelectRandomFriendAINode(null));

        var selector = new SelectorAINode();
        selector.SetRandom(true);
        
        for ( int i = 0; i < config.AbilityNames.Count; i++ )
        {
            string name = config.AbilityNames[i];
            selector.Add(new TurnBasedAbilityAINode(name, config.Target));
        }
        AddNode(selector);
    }
}
