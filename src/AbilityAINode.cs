/*
 * Fires every ready ability of the creature in one tick, optionally filtered and shaped by a
 * per-ability config. The creature's first tick is stamped, and each ability's initial cooldown is
 * measured from that moment. Before an ability is chosen, its target kind may point the
 * auto-attack target at the creature itself or at a blackboard creature. The node returns SUCCESS
 * whatever happened.
 */
using UnityEngine;

public class AbilityAINode : TaskAINode
{
    private AbilityAIConfig Config;
    private BlackboardProperty<Creature> TargetProperty;
    public AbilityAINode(AbilityAIConfig config, BlackboardProperty<Creature> targetProperty = null)
    {
        Config = config;
        TargetProperty = (targetProperty);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;
        CreatureAI ai = context.AI;
        // A negative FirstTick marks a creature not yet ticked. Stamping it once makes later
        // delays count from this creature's first tick rather than from battle start.
        if (creature.FirstTick < 0)
        {
            creature.FirstTick = battle.Milliseconds;
        }
        if (creature.GetAbilities() != null)
        {
            foreach (BattleAbility ability in creature.GetAbilities())
            {
                if (ability != null && ability.IsReady(battle))
                {
                    int initialCooldown = 0;
                    AbilityAITarget target = AbilityAITarget.ENEMY;
                    // Without a config, every ready ability is used at once against the current
                    // target. With a config, abilities not listed in it are skipped.
                    if (Config != null) {
                        string key = ability.GetNameKey();
                        var abilityConfig = Config.GetConfig(key);
                        if (abilityConfig != null)
                        {
                            initialCooldown = abilityConfig.InitialCooldown;
                            target = abilityConfig.Target;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // Example: FirstTick 1000 and InitialCooldown 3000 hold the ability back until
                    // battle time 4000 ms.
                    if (battle.Milliseconds >= creature.FirstTick + initialCooldown)
                    {
                        switch (target)
                        {
                            // ENEMY and NONE leave the current auto-attack target as it is.
                            case AbilityAITarget.ENEMY:
                                break;
                            case AbilityAITarget.SELF:
                                creature.SetAutoAttackTarget(creature);
                                break;
                            case AbilityAITarget.NONE:
                                break;

                            case AbilityAITarget.TARGET:
                                if(TargetProperty != null)
                                {
                                    creature.SetAutoAttackTarget(context.Creature.Blackboard.Get(TargetProperty));
                                }
                                break;
                        }
                        ability.Choose(creature, battle);
                        creature.SpawnFlyingText(ability.GetName(), 2f, 0f);
                    }
                }
            }
        }
        return AINodeStatus.SUCCESS;
    }
}
