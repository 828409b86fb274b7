/*
 * Picks a random creature friendly to this creature's faction and stores it, by default, in the
 * friend target property. Success does not mean one was found.
 */
using UnityEngine;

public class SelectRandomFriendAINode : TaskAINode
{
    private BlackboardProperty<Creature> TargetVariable;
    private Vector3 Position;
    public SelectRandomFriendAINode(BlackboardProperty<Creature> targetVariable = null)
    {
        TargetVariable = targetVariable ?? Creature.FriendTarget;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.Blackboard.Set(TargetVariable, CreatureSearch.GetRandom(CreatureSearch.GetFriends(context.Battle, context.Creature.GetFaction())));
        return AINodeStatus.SUCCESS;
    }
}
