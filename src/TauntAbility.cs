/// <summary>
/// Draws the attacks of the user's enemies to the user.
/// </summary>
public class TauntAbility : SimpleBattleAbility
{
    public TauntAbility(string name, int cooldownInMs, int charges) : base(name, cooldownInMs, charges)
    {
    }

    public override bool Start(Creature originator, Battle battle, Creature target)
    {
        foreach (Creature enemy in CreatureSearch.GetEnemies(battle, originator, originator.GetFaction()))
        {
            enemy.SetAutoAttackTarget(originator);
        }
        return true;
    }

    public override void GetRequiredAssetBundles(RequiredAssetBundles assetBundles)
    {
    }
}
