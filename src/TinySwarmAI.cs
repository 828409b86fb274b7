/*
 * A branch chosen at random selects a random enemy and then auto-attacks it, casts Ignite or casts
 * ChargedShot; the ability nodes get no explicit target property.
 */
using System;
using Random = UnityEngine.Random;

public class TinySwarmAI : TreeBasedAI
{
    public TinySwarmAI()
    {
        AddNode(new SelectorAINode(new SequenceAINode(new SelectRandomEnemyAINode(), new AutoAttackAINode()),
                                   new SequenceAINode(new SelectRandomEnemyAINode(), new TurnBasedAbilityAINode("Ignite")),
                                   new SequenceAINode(new SelectRandomEnemyAINode(), new TurnBasedAbilityAINode("ChargedShot"))
                ).SetRandom(true));
    }
}
