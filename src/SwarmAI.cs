/*
 * Keeps a valid auto-attack target and attacks only while the creature-count check passes. The
 * threshold comes from the config, or is 4 without one.
 */
using UnityEngine;

public class SwarmAI : TreeBasedAI
{
    public SwarmAI(SwarmAIConfig config)
    {
        SequenceAINode attackNode = new SequenceAINode(
            new CreatureCountAtLeastAINode(config != null ? config.MinNumberOfCreatures : 4),
            new AutoAttackAINode()
        );
        attackNode.HasMemory = false;
        AddNode(new SequenceAINode(
            new SimpleTargetingAINode(),
            attackNode
        ));
    }
}
