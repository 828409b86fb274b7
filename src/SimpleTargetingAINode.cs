/// <summary>
/// Keeps the stored target while it is alive and hostile. When it is missing, dead or friendly to
/// this creature's faction, the node asks the AI for a new auto-attack target and stores it. It
/// always succeeds, so an attack can follow in the same sequence.
/// </summary>
public class SimpleTargetingAINode : TaskAINode
{
    
    private BlackboardProperty<Creature> TargetVariable;
    public SimpleTargetingAINode()
    {
        this.TargetVariable = Creature.AutoAttackTarget;
    }

    public SimpleTargetingAINode(BlackboardProperty<Creature> targetVariable)
    {
        TargetVariable = targetVariable;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Battle battle = context.Battle;
        Creature creature = context.Creature;
        CreatureAI ai = context.AI;
        Creature target = creature.Blackboard.Get(TargetVariable);
        if (target == null || (target.IsDead) || FactionExtensions.IsFriendlyTo(creature.GetFaction(), target.GetFaction()))
        {
            creature.Blackboard.Set(TargetVariable, ai.FindAutoAttackTarget(context));
        }
        return AINodeStatus.SUCCESS;
    }
}
