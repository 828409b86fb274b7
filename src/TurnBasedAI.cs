/// <summary>
/// Empty abstract layer between TreeBasedAI and turn-based AIs such as EnragerAI.
/// </summary>
public abstract class TurnBasedAI : TreeBasedAI
{
    protected TurnBasedAI()
    {
    }
}
