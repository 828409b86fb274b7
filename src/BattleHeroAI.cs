/// <summary>
/// Tree-based AI whose constructor adds no nodes of its own.
/// </summary>
public class BattleHeroAI : TreeBasedAI
{
    public BattleHeroAI()
    {
    }
}
