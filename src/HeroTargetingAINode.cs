/*
 * Makes the creature follow the battle's global attack target. Whenever its own auto-attack target
 * differs, it is replaced, even by null, and the node always succeeds.
 */
using UnityEngine;

public class HeroTargetingAINode : TaskAINode
{
    public HeroTargetingAINode()
    {
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;
        Creature target = context.Creature.GetAutoAttackTarget();
        Creature wildcardTarget = battle.GetGlobalAttackTarget();
        if (target != battle.GetGlobalAttackTarget())
        {
            creature.SetAutoAttackTarget(wildcardTarget);
        }
        return AINodeStatus.SUCCESS;
    }
}
