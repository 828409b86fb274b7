/// <summary>
/// Base for nodes that wrap one child node, kept in Child, and control how it runs.
/// </summary>
public abstract class DecoratorAINode : AINode
{
    protected AINode Child;

    public DecoratorAINode(AINode child)
    {
        Child = child;
    }
    
}
