/// <summary>
/// Picks a random friend and uses Repair on it if it passes the 0.5 health check. Otherwise, when
/// fewer than four creatures are alive, the creature uses Sentry on its auto-attack target.
/// </summary>
public class HealerAI : TreeBasedAI
{
    public HealerAI()
    {
        AddNode(new SelectorAINode(
            new SequenceAINode(
                new SelectRandomFriendAINode(Creature.FriendTarget),
                new IsBelowHealthAINode(0.5f, Creature.FriendTarget),
                new TurnBasedAbilityAINode("Repair",Creature.FriendTarget))
            ,
            new SequenceAINode(
                new InverterAINode(new CreatureCountAtLeastAINode(4)),
                new TurnBasedAbilityAINode("Sentry", Creature.AutoAttackTarget)
                )
        ));
    }
}
