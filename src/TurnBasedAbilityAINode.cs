/*
 * Uses one named ability, if it is ready, against a blackboard creature, the auto-attack target by
 * default. It fails when no ready ability has that name key, which lets selectors try other
 * branches.
 */
using UnityEngine;

public class TurnBasedAbilityAINode : TaskAINode
{
    private string AbilityName;
    private BlackboardProperty<Creature> TargetProperty;
    public TurnBasedAbilityAINode(string abilityName, BlackboardProperty<Creature> targetProperty = null)
    {
        AbilityName = abilityName;
        TargetProperty = targetProperty ?? Creature.AutoAttackTarget;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;
        CreatureAI ai = context.AI;
        if (creature.GetAbilities() != null)
        {
            foreach (BattleAbility ability in creature.GetAbilities())
            {
                if (ability != null && ability.IsReady(battle) && ability.GetNameKey() == (AbilityName))
                {
                    // The target is swapped in only while the ability is chosen and then restored,
                    // so other nodes still see the creature's own auto-attack target. Only the
                    // first match fires.
                    Creature storedTarget = creature.GetAutoAttackTarget();
                    creature.SetAutoAttackTarget(context.Creature.Blackboard.Get(TargetProperty));
                    ability.Choose(creature, battle);
                    creature.SetAutoAttackTarget(storedTarget);
                    return AINodeStatus.SUCCESS;
                }
            }
        }
        return AINodeStatus.FAILURE;
    }
}
