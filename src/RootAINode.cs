/// <summary>
/// Executes every child each tick and ignores their results. It always reports ONGOING, so Execute
/// never closes it.
/// </summary>
public class RootAINode : CompositeAINode
{
    public RootAINode(params AINode[] children)
        : base(children)
    {
    }

    public override AINodeStatus Tick(AIContext context)
    {
        for (int i = 0; i < Children.Count; i++)
        {
            Children[i].Execute(context);
        }
        return AINodeStatus.ONGOING;
    }
}
