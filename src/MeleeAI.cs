/// <summary>
/// A sequence of a wait and a loop of a root node that retargets and attacks. Memory on the attack
/// sequence is switched back off, so every tick rechecks aiming before attacking.
/// </summary>
public class MeleeAI : TreeBasedAI
{
    public MeleeAI()
    {
        SequenceAINode executeAttackAndRefreshTargetNode = new SequenceAINode(
            new IsAimingTowardsTargetAINode(),
            new AutoAttackAINode()
        ).SetMemory(true);
        executeAttackAndRefreshTargetNode.HasMemory = false;

        AddNode(new SequenceAINode(
            new WaitAINode(2000, 5000),
            new LoopAINode(new RootAINode(
                    new SimpleTargetingAINode(),
                    executeAttackAndRefreshTargetNode
                )
            ))
        );
    }
}
