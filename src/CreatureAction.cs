/// <summary>
/// Queue element for a creature using an ability on a target. IsActive holds only while the
/// originator lives and the ability is active. Start passes the action to the battle.
/// </summary>
public class CreatureAction : IActionQElement
{
    public Creature Originator;
    public BattleAbility Ability;
    public Creature Target;

    public CreatureAction(Creature originator, BattleAbility ability, Creature target)
    {
        this.Originator = originator;
        this.Ability = ability;
        this.Target = target;
    }

    public bool IsActive
    {
        get { return !this.Originator.IsDead && this.Ability.IsActive; }
    }

    public void Start(Battle battle)
    {
        battle.ProcessCreatureAction(this);
    }
}
