/*
 * Every TimeBetweenTauntsInMs, each enemy within TauntRange may switch its auto-attack target to
 * this creature. The chance is TauntSuccessProbability, rolled separately for each enemy, and the
 * node always succeeds.
 */
using UnityEngine;

public class PeriodicTauntAINode : TaskAINode
{
    
    private int TauntTimer;
    private int TimeBetweenTauntsInMs;
    private float TauntSuccessProbability;
    private float TauntRange;
    public PeriodicTauntAINode(int timeBetweenTauntsInMs, float tauntSuccessProbability, float tauntRange)
    {
        this.TimeBetweenTauntsInMs = timeBetweenTauntsInMs;
        this.TauntSuccessProbability = tauntSuccessProbability;
        this.TauntRange = tauntRange;
    }
    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        // TauntTimer starts at 0, so the first taunt comes on the first tick after time 0. With a
        // 5000 ms gap, a taunt at 1200 allows the next one only after 6200.
        if (battle.Milliseconds > TauntTimer)
        {
            Taunt(context);
            TauntTimer = battle.Milliseconds + TimeBetweenTauntsInMs;
        }
        return AINodeStatus.SUCCESS;
    }
    private void Taunt(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;
        foreach (Creature target in CreatureSearch.GetEnemiesInSphere(battle, creature.GetFaction(), creature.Position, TauntRange))
        {
            if (Random.value <= TauntSuccessProbability)
            {
                target.SetAutoAttackTarget(creature);
            }
        }
    }
}
