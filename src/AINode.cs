/// <summary>
/// Base for behaviour-tree nodes, where Execute wraps the subclass Tick in a fixed lifecycle. Every
/// call enters the node and opens it only if the tree does not already list it as open. It then
/// ticks the node, closes it when the status is not ONGOING, and exits. OnEnter and OnExit
/// therefore fire on every call, while OnOpen and OnClose bracket a run that can span many Execute
/// calls.
/// </summary>
public abstract class AINode
{
    public abstract AINodeStatus Tick(AIContext context);

    public virtual void OnEnter(AIContext context)
    {
    }

    public virtual void OnOpen(AIContext context)
    {
    }

    public virtual void OnClose(AIContext context)
    {
    }

    public virtual void OnExit(AIContext context)
    {
    }

    public AINodeStatus Execute(AIContext context)  //BehaviourTree style
    {
        Enter(context);
        if (!context.IsNodeOpen(this))
        {
            Open(context);
        }
        AINodeStatus status = _Tick(context);
        if (status != AINodeStatus.ONGOING)
        {
            Close(context);
        }
        Exit(context);
        return status;
    }

    private void Enter(AIContext context)
    {
        context.EnterNode(this);
        OnEnter(context);
    }

    private void Open(AIContext context)
    {
        context.OpenNode(this);
        OnOpen(context);
    }

    private AINodeStatus _Tick(AIContext context)
    {
        context.TickNode(this);
        return Tick(context);
    }

    private void Close(AIContext context)
    {
        context.CloseNode(this);
        OnClose(context);
    }

    private void Exit(AIContext context)
    {
        context.ExitNode(this);
        OnExit(context);
    }
}
