/*
 * Sends a wounded creature back to safe ground past x = -16 and heals it there, a limited number
 * of times. A low-health creature away from safe ground drops its target and walks to a random
 * point with x at -19 or -18 and z between -4 and 4. Once it has crossed -16, the heal is applied,
 * either at once or spread over a duration, and the node can retreat again.
 */
using UnityEngine;

public class RetreatToHealAINode : MovementAINode
{
    private bool IsRetreating = false;

    private float HitpointThreshold;
    private int TimesLeftToRetreat;
    private int DurationOfHealInMs;
    private float FractionOfHeal;
    public RetreatToHealAINode(float hitpointThreshold, int maxTimesToRetreat, float fractionOfHeal, int durationOfHealInMs)
    {
        this.HitpointThreshold = hitpointThreshold;
        this.TimesLeftToRetreat = maxTimesToRetreat;
        this.FractionOfHeal = fractionOfHeal;
        this.DurationOfHealInMs = durationOfHealInMs;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;

        if (IsRetreating)
        {
            // When the creature has reached safe ground, it heals
            if (creature.Position.x < -16)
            {
                if (this.DurationOfHealInMs <= 0)
                {
                    creature.Heal(FractionOfHeal * creature.GetMaxHitpoints());
                }
                else
                {
                    // The stat value is the total heal per 1000 ms of the duration. Example: 50%
                    // of 200 hitpoints over 4000 ms gives 100 * 1000 / 4000 = 25.
                    battle.AddStatusEffect(creature, new StatsStatusEffect(new Stats().Set(Stat.HITPOINT_REGENERATION, FractionOfHeal * creature.GetMaxHitpoints() * 1000 / DurationOfHealInMs), DurationOfHealInMs));
                }
                IsRetreating = false;
            }

        }
        else
        {
            // When the creature is outside of safe ground and low on health and has retreat attempts left, it heads toward safe ground
            if ((creature.GetHitpointFraction() < HitpointThreshold) && TimesLeftToRetreat > 0)
            {
                if (creature.Position.x > -16)
                {
                    TimesLeftToRetreat--;
                    creature.SetAutoAttackTarget(null);
                    IsRetreating = true;
                    MyMoveTo(context.Creature, new Vector3(Random.Range(-3, -1) - 16, 0f, Random.Range(-4.0f, 4.0f)));
                }
            }
        }
        return AINodeStatus.SUCCESS;
    }
}
