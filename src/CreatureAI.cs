/// <summary>
/// Base for creature AIs; by default the auto-attack target is the enemy closest to the creature's
/// position.
/// </summary>
public abstract class CreatureAI
{
    protected Creature Creature;

    public abstract void Think(AIContext context);

    public virtual Creature FindAutoAttackTarget(AIContext context)
    {
        return CreatureSearch.GetClosestEnemy(context.Battle, context.Creature, context.Creature.Position);
    }
}
