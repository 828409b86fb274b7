/*
 * Holds a sequence for a random number of the creature's turns, drawn when the node opens,
 * reporting ONGOING until that turn arrives.
 */
using UnityEngine;

public class WaitTurnsAINode : AINode
{
    private bool isWaiting = false;
    private int TurnOfResume;
    private int LengthOfWaitInTurns;
    private int MaxLengthOfWaitInTurns;

    public WaitTurnsAINode(int lengthOfWaitInTurns = 1, int maxLengthOfWaitInTurns = 0)
    {
        LengthOfWaitInTurns = lengthOfWaitInTurns;
        if (maxLengthOfWaitInTurns < lengthOfWaitInTurns)
        {
            MaxLengthOfWaitInTurns = lengthOfWaitInTurns;
        }
        else
        {
            MaxLengthOfWaitInTurns = maxLengthOfWaitInTurns;
        }

    }

    public override void OnOpen(AIContext context)
    {
        // Adding 1 makes the turn range inclusive. The defaults give Range(1, 2), so a node opened
        // on turn 4 resumes on turn 5.
        TurnOfResume = context.Creature.Turn + Random.Range(LengthOfWaitInTurns, MaxLengthOfWaitInTurns + 1);
        base.OnOpen(context);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (context.Creature.Turn >= TurnOfResume)
        {
            return AINodeStatus.SUCCESS;
        }
        else
        {
            return AINodeStatus.ONGOING;
        }
    }

}
