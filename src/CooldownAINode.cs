/*
 * Lets its child run only once the battle clock has passed the end of a cooldown, which starts
 * after each successful run. Until then the node fails.
 */
using UnityEngine;

public class CooldownAINode : DecoratorAINode
{
    private int CooldownInMs;
    private int EndTime;

    public CooldownAINode(AINode child, int cooldownInMs) : base(child)
    {
        CooldownInMs = cooldownInMs;
    }

    public override void OnOpen(AIContext context)
    {
        base.OnOpen(context);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (context.Battle.Milliseconds >= EndTime)
        {
            AINodeStatus result = Child.Execute(context); 
            if (result == AINodeStatus.SUCCESS)
            {
                // Only SUCCESS starts the cooldown, so a FAILURE or ONGOING child can run again
                // next tick. EndTime starts at 0, so the child can run from the first tick.
                EndTime = context.Battle.Milliseconds + CooldownInMs;
            }
            return result;
        }
        else
        {
            return AINodeStatus.FAILURE;
        }
    }
}
