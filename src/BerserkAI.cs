/*
 * Picks a random enemy, then auto-attacks it.
 */
using UnityEngine;

public class BerserkAI : TreeBasedAI
{
    public BerserkAI()
    {
        AddNode(new SequenceAINode(
            new SelectRandomEnemyAINode(),
            new AutoAttackAINode()
        ));
    }
}
