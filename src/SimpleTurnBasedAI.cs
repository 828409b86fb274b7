/*
 * Sets two nodes. The first picks a random enemy when there is no target, and otherwise picks
 * again after a three-turn wait. The second auto-attacks twice with a one-turn wait after each,
 * then tries TinyMissile at the auto-attack target and falls back to an auto-attack.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SimpleTurnBasedAI : TurnBasedAI
{
    public SimpleTurnBasedAI()
    {
        AddNode(new SelectorAINode(
                    new SequenceAINode(new InverterAINode(new HasTargetAINode()), new SelectRandomEnemyAINode()),
                    new SequenceAINode(new WaitTurnsAINode(3), new SelectRandomEnemyAINode()).SetMemory(true)));
        AddNode(new SequenceAINode(new AutoAttackAINode(),
                                   new WaitTurnsAINode(1),
                                   new AutoAttackAINode(),
                                   new WaitTurnsAINode(1),
                                   new SelectorAINode(new TurnBasedAbilityAINode("TinyMissile", Creature.AutoAttackTarget), new AutoAttackAINode())).SetMemory(true));
    }
}
