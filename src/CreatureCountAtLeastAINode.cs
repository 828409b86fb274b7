/*
 * Succeeds when at least MinCreatureCount creatures in the battle are alive, counting every
 * faction including the caller. A minimum of zero or less always succeeds.
 */
using UnityEngine;

public class CreatureCountAtLeastAINode : ConditionAINode
{
    private int MinCreatureCount;

    public CreatureCountAtLeastAINode(int minCreatureCount)
    {
        MinCreatureCount = minCreatureCount;
    }

    protected override bool IsMet(AIContext context)
    {
        int count = 0;
        for (int i = context.Battle.Creatures.Count - 1; i >= 0; --i)
        {
            if (!context.Battle.Creatures[i].IsDead)
                count++;
        }
        return count >= MinCreatureCount;
    }
}
