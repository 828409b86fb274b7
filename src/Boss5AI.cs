/*
 * Builds a boss tree whose root, with memory and random order set, picks between an attack phase
 * and a support phase. The attack phase loops three times over a memory sequence that tries one
 * randomly ordered attack option and then waits a turn. The support phase is capped at three
 * finished runs by a limiter. It picks a random friend and casts MartyrsShield on it if one was
 * found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss5AI : TreeBasedAI
{
    public Boss5AI()
    {
        // Attack options: LaserPunch on a random enemy; ConcussionPunch on the last attacker if
        // one is known; with a damage boost, two auto-attacks on the last attacker and one on a
        // random enemy; below 30% health, two ConcussionPunches on the last attacker.
        AddNode(new SelectorAINode(
                new LoopAINode(new SequenceAINode(
                    new SelectorAINode(
                        new SequenceAINode(
                            new SelectRandomEnemyAINode(),
                            new TurnBasedAbilityAINode("LaserPunch")
                        ),
                        new SequenceAINode(
                            new HasTargetAINode(global::Creature.LastAttacker),
                            new TurnBasedAbilityAINode("ConcussionPunch", global::Creature.LastAttacker)
                        ),
                        new SequenceAINode(
                            new HasStatusEffectAINode(StatusEffectType.DAMAGE_BOOST, global::Creature.SelfTarget),
                            new AutoAttackAINode(global::Creature.LastAttacker),
                            new AutoAttackAINode(global::Creature.LastAttacker),
                            new SelectRandomEnemyAINode(),
                            new AutoAttackAINode()
                        ),
                        new SequenceAINode(
                            new IsBelowHealthAINode(0.3f),
                            new TurnBasedAbilityAINode("ConcussionPunch", global::Creature.LastAttacker),
                            new TurnBasedAbilityAINode("ConcussionPunch", global::Creature.LastAttacker)
                        )
                    ).SetRandom(true),
                    new WaitTurnsAINode()
                )
                .SetMemory(true), 3),

                new LimiterAINode(new SequenceAINode(
                    new SelectRandomFriendAINode(),
                    new HasTargetAINode(global::Creature.FriendTarget),
                    new TurnBasedAbilityAINode("MartyrsShield", global::Creature.FriendTarget)
                ), 3)
            )
            .SetMemory(true)
            .SetRandom(true));
    }
}
