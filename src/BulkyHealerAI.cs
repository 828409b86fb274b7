/*
 * Gives a healer creature a tree that picks among three branches with random choice turned on:
 * Repair a random friend below 60% health, cast Reclamation on a random friend below 90% health
 * that has no LIFE_STEAL effect, or use ConcussionPunch on the auto-attack target.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BulkyHealerAI : TreeBasedAI
{
    public BulkyHealerAI()
    {
        // Each friend branch draws its own random friend, so a failed health or status check on
        // that friend ends the branch rather than trying a different friend.
        AddNode(
                new SelectorAINode(
                        new SequenceAINode(new SelectRandomFriendAINode(Creature.FriendTarget),
                                           new IsBelowHealthAINode(0.6f, Creature.FriendTarget),
                                           new TurnBasedAbilityAINode("Repair", Creature.FriendTarget)),
                        new SequenceAINode(new SelectRandomFriendAINode(Creature.FriendTarget),
                                           new InverterAINode(
                                                   new HasStatusEffectAINode(StatusEffectType.LIFE_STEAL,
                                                                             Creature.FriendTarget)),
                                           new IsBelowHealthAINode(0.9f, Creature.FriendTarget),
                                           new TurnBasedAbilityAINode("Reclamation", Creature.FriendTarget)),
                        new SequenceAINode(new TurnBasedAbilityAINode("ConcussionPunch", Creature.AutoAttackTarget)))
                        .SetRandom(true));
    }
}
