/// <summary>
/// Base for always-on abilities that answer stat queries for the creature set with SetUser.
/// FromPassiveAbility turns a passive ability record into a battle object, chosen by its name key.
/// </summary>
public abstract class PassiveBattleAbility
{
    protected Creature User;

    protected PassiveBattleAbility()
    {
    }

    public void SetUser(Creature user)
    {
        this.User = user;
    }

    public Creature GetUser()
    {
        return this.User;
    }

    public abstract float GetStat(Stat stat);

    public abstract bool HasStat(Stat stat);

    public static PassiveBattleAbility FromPassiveAbility(PassiveAbility ability)
    {
        if (ability == null)
        {
            return null;
        }

        // Only the PowerOfJustice key is mapped, to a 4.0 laser burn bonus. Any other key yields
        // null, as a null ability does.
        switch (ability.GetNameKey())
        {
            case "PowerOfJustice":
                return new StatsPassiveAbility(new Stats().
                    Set(Stat.LASER_BURN_BONUS, 4.0f));
        }

        return null;
    }
}

public class StatsPassiveAbility : PassiveBattleAbility
{
    private Stats Stats;

    public StatsPassiveAbility(Stats stats)
    {
        this.Stats = stats;
    }

    public override float GetStat(Stat stat)
    {
        return this.Stats.Get(stat);
    }

    public override bool HasStat(Stat stat)
    {
        return this.Stats.Has(stat);
    }
}
