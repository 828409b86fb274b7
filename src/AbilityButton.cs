/// <summary>
/// Pairs a battle hero with a simple battle ability, the data behind one ability button.
/// </summary>
public class AbilityButton
{
    public BattleHero Hero;
    public SimpleBattleAbility Ability;

    public AbilityButton(BattleHero hero, SimpleBattleAbility ability)
    {
        Hero = hero;
        Ability = ability;
    }
}
