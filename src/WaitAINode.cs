/*
 * Holds a sequence for a random time drawn when the node opens, reporting ONGOING until the battle
 * clock reaches it.
 */
using UnityEngine;

public class WaitAINode : AINode
{
    private bool isWaiting = false;
    private int TickOfResume;
    private int LengthOfWaitInMs;
    private int MaxLengthOfWaitInMs;

    public WaitAINode(int lengthOfWaitInMs, int maxLengthOfWaitInMs = 0)
    {
        LengthOfWaitInMs = lengthOfWaitInMs;
        // A max below the length, such as the default 0, means a fixed wait.
        if (maxLengthOfWaitInMs < lengthOfWaitInMs)
        {
            MaxLengthOfWaitInMs = lengthOfWaitInMs;
        }
        else
        {
            MaxLengthOfWaitInMs = maxLengthOfWaitInMs;
        }

    }

    public override void OnOpen(AIContext context)
    {
        // The integer range excludes its max: opened at 10000 with 2000 and 5000, the node resumes
        // between 12000 and 14999.
        TickOfResume = context.Battle.Milliseconds + Random.Range(LengthOfWaitInMs, MaxLengthOfWaitInMs);
        base.OnOpen(context);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (context.Battle.Milliseconds >= TickOfResume)
        {
            return AINodeStatus.SUCCESS;
        }
        else
        {
            return AINodeStatus.ONGOING;
        }
    }

}
