/// <summary>
/// Tree-based AI whose constructor adds no nodes of its own.
/// </summary>
public class IdleAI : TreeBasedAI
{
    public IdleAI()
    {
    }
}
