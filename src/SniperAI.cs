/// <summary>
/// Gives a sniper four branches with random choice turned on: auto-attack a random enemy,
/// auto-attack the current target, fire ChargedShot when a random friend exists and is below 70%
/// health, or fire Multishot when it is below 70% health itself. Neither ChargedShot nor Multishot
/// is given a target property.
/// </summary>
public class SniperAI : TreeBasedAI
{
    public SniperAI()
    {
        AddNode(
                new SelectorAINode(
                        new SequenceAINode(new SelectRandomEnemyAINode(), new AutoAttackAINode()),
                        new SequenceAINode(new AutoAttackAINode()),
                        new SequenceAINode(new SelectRandomFriendAINode(Creature.FriendTarget),
                                           new HasTargetAINode(
                                                   Creature.FriendTarget),
                                           new IsBelowHealthAINode(0.7f,
                                                                   Creature.FriendTarget),
                                           new TurnBasedAbilityAINode("ChargedShot")),
                        new SequenceAINode(new IsBelowHealthAINode(0.7f,
                                                                   Creature.SelfTarget),
                                           new TurnBasedAbilityAINode("Multishot"))).SetRandom(true));
    }
}
