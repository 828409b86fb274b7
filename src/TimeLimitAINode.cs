/*
 * Lets its child run only until a deadline fixed when the node opens, and from then on fails
 * without ticking the child. Example: opened at 2000 with a 500 ms limit, it fails from 2500.
 */
using UnityEngine;

public class TimeLimitAINode : DecoratorAINode
{
    private int TimeLimitInMs;
    private int EndTime;
    public TimeLimitAINode(AINode child, int timeLimitInMs) : base(child)
    {
        this.TimeLimitInMs = timeLimitInMs;
    }

    public override void OnOpen(AIContext context)
    {
        EndTime = context.Battle.Milliseconds + TimeLimitInMs;
        base.OnOpen(context);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (context.Battle.Milliseconds < EndTime)
        {
            return Child.Execute(context);
        }
        else
        {
            return AINodeStatus.FAILURE;
        }
    }
}
