/*
 * Runs a fixed sequence with memory set: punch a random enemy, wait a turn, punch the last
 * attacker, wait, then cast PsychicExplosion on a newly picked random enemy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss4AI : TreeBasedAI
{
    public Boss4AI()
    {
        AddNode(
            new SequenceAINode(
                new SelectRandomEnemyAINode(),
                new TurnBasedAbilityAINode("Punch"),
                new WaitTurnsAINode(),
                new TurnBasedAbilityAINode("Punch", global::Creature.LastAttacker),
                new WaitTurnsAINode(),
                new SelectRandomEnemyAINode(),
                new TurnBasedAbilityAINode("PsychicExplosion")
            )
            .SetMemory(true)
        );
    }
}
