/// <summary>
/// Sets the creature's own animation state, but only while a blackboard creature, self by default,
/// is alive. A missing or dead creature makes the node fail without touching the animation.
/// </summary>
public class AnimationAINode : TaskAINode
{

    private BlackboardProperty<Creature> TargetProperty;

    private CreatureAnimationState TargetAnimationState;

    public AnimationAINode(CreatureAnimationState targetAnimationState, BlackboardProperty<Creature> targetProperty = null)
    {
        TargetAnimationState = targetAnimationState;
        TargetProperty = targetProperty ?? Creature.SelfTarget;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        Creature target = context.Creature.Blackboard.Get(TargetProperty);
        if (target == null || target.IsDead)
        {
            return AINodeStatus.FAILURE;
        }
        context.Creature.Representation.SetTargetAnimationState(TargetAnimationState);
        
        return AINodeStatus.SUCCESS;
    }

}
