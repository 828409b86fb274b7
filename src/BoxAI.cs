/*
 * Moves a creature through a fixed route. One remembered sequence moves randomly and then visits
 * four set spots. At each stop a ParallelAINode pairs looped auto-attacks with a wait under
 * SetLimits(1), so the stop ends when either child first succeeds; the default -1 leaves the
 * failure limit off. A second sequence forgets the target, retargets and waits.
 */
using UnityEngine;

public class BoxAI : TreeBasedAI
{
    public BoxAI()
    {
        AddNode(new SequenceAINode(
            new MoveRandomlyAINode(),
            new ParallelAINode(new LoopAINode(new AutoAttackAINode()), new WaitAINode(500, 2000)).SetLimits(1),
            new MoveToSpotAINode(-7, 0, -3),
            new ParallelAINode(new LoopAINode(new AutoAttackAINode()), new WaitAINode(500, 2000)).SetLimits(1),
            new MoveToSpotAINode(-7, 0, 3),
            new ParallelAINode(new LoopAINode(new AutoAttackAINode()), new WaitAINode(500, 2000)).SetLimits(1),
            new MoveToSpotAINode(-1, 0, 3),
            new ParallelAINode(new LoopAINode(new AutoAttackAINode()), new WaitAINode(500, 2000)).SetLimits(1),
            new MoveToSpotAINode(-1, 0, -3),
            new ParallelAINode(new LoopAINode(new AutoAttackAINode()), new WaitAINode(500, 2000)).SetLimits(1)
            ).SetMemory(true));

        AddNode(new SequenceAINode(
            new ForgetTargetAINode(),
            new SimpleTargetingAINode(),
            new WaitAINode(5000,0)
            ).SetMemory(true));
    }
}
