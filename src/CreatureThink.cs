/// <summary>
/// Queue element that, when started, asks the battle to process the creature's think step.
/// </summary>
public class CreatureThink : IActionQElement
{
    public Creature Creature;

    public CreatureThink(Creature creature)
    {
        this.Creature = creature;
    }

    public void Start(Battle battle)
    {
        battle.ProcessCreatureThink(this);
    }
}
