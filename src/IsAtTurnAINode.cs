/*
 * Condition that holds while the creature's turn lies in an inclusive range.
 */
using UnityEngine;

public class IsAtTurnAINode : ConditionAINode
{
    private int MinTurnToMatch;
    private int MaxTurnToMatch;
    public IsAtTurnAINode(int minTurnToMatch, int maxTurnToMatch = 0)
    {
        MinTurnToMatch = minTurnToMatch;
        // A max below the min, such as the default 0, collapses the range: IsAtTurnAINode(3)
        // matches turn 3 only.
        MaxTurnToMatch = Mathf.Max(minTurnToMatch, maxTurnToMatch);
    }

    protected override bool IsMet(AIContext context)
    {
        Creature creature = context.Creature;
        return creature.Turn >= MinTurnToMatch
            && creature.Turn <= MaxTurnToMatch;
    }
}
