/// <summary>
/// Chooses at random among ChargedShot on a random enemy, an auto-attack on a random enemy, or
/// SystemOverclock on itself; each enemy branch selects its own enemy first.
/// </summary>
public class SystemOverclockerAI : TreeBasedAI
{
    public SystemOverclockerAI()
    {
        AddNode(
                new SelectorAINode(
                        new SequenceAINode(new SelectRandomEnemyAINode(),
                                           new TurnBasedAbilityAINode("ChargedShot", Creature.AutoAttackTarget)),
                        new SequenceAINode(new SelectRandomEnemyAINode(), new AutoAttackAINode()),
                        new SequenceAINode(new TurnBasedAbilityAINode("SystemOverclock", Creature.SelfTarget)))
                        .SetRandom(true));
    }
}
