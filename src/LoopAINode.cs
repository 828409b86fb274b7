/*
 * Runs its child up to Repetitions times per opening, counting every finished run, failed or not,
 * and succeeds when the count is used up. An ONGOING child ends the tick and the count resumes on
 * a later tick. With 0 repetitions the node succeeds without running the child.
 */
using UnityEngine;

public class LoopAINode : DecoratorAINode
{
    private int Repetitions;
    private int RepetitionsRemaining;

    public LoopAINode(AINode child, int repetitions = 0) : base(child)
    {
        Repetitions = repetitions;
    }

    public override void OnOpen(AIContext context)
    {
        RepetitionsRemaining = Repetitions;
        base.OnOpen(context);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        while (RepetitionsRemaining >= 1)
        {
            AINodeStatus result = Child.Execute(context);
            if (result == AINodeStatus.ONGOING)
            {
                return result;
            }
            else
            {
                RepetitionsRemaining--;
            }
        }
        return AINodeStatus.SUCCESS;
    }
}
