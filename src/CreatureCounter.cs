/// <summary>
/// Queue element pairing a creature with the creature that triggered it; Start passes it to the
/// battle's counter handling.
/// </summary>
public class CreatureCounter : IActionQElement
{
    public Creature Creature;
    public Creature Triggerer;

    public CreatureCounter(Creature creature, Creature triggerer)
    {
        this.Creature = creature;
        this.Triggerer = triggerer;
    }

    public void Start(Battle battle)
    {
        battle.ProcessCreatureCounter(this);
    }
}
