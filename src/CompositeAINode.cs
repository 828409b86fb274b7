/*
 * Base for nodes with an ordered child list. Add appends more children and returns the node so
 * calls can be chained.
 */
using System.Collections.Generic;

public abstract class CompositeAINode : AINode
{
    protected List<AINode> Children = new List<AINode>();

    public CompositeAINode(params AINode[] nodes)
    {
        Children.AddRange(nodes);
    }

    public CompositeAINode Add(params AINode[] nodes)
    {
        Children.AddRange(nodes);
        return this;
    }
}
