/*
 * Builds a memory sequence that first waits a random 2000–4999 ms. It then runs a loop over
 * keeping a valid target, followed by an aim check and an auto-attack.
 */
using UnityEngine;

public class RangedAI : TreeBasedAI
{
    private BasicEnemyConfig Config;
    public RangedAI()
    {
        SequenceAINode attackNode = new SequenceAINode(new IsAimingTowardsTargetAINode(), new AutoAttackAINode()).SetMemory(true);
        attackNode.HasMemory = false;
        AddNode(new SequenceAINode(
                new WaitAINode(2000, 5000),
                new LoopAINode(new RootAINode(
                    new SimpleTargetingAINode(),
                    attackNode
            )))
            .SetMemory(true));

    }
}
