/*
 * Ticks every unfinished child on each pass and tallies how each child ends. completedNodes keeps
 * the indices that returned SUCCESS or FAILURE so those children are skipped, until OnOpen clears
 * it and both counts. The node succeeds at MinSuccesses and fails at MaxFailures; a limit of zero
 * or less is ignored. Otherwise it succeeds once every child has finished, however many failed.
 */
using System.Collections.Generic;

public class ParallelAINode : CompositeAINode
{
    private Dictionary<int, bool> completedNodes = new Dictionary<int, bool>();
    private int FailureCount;
    private int SuccessCount;
    private int MinSuccesses;
    private int MaxFailures;

    public ParallelAINode(params AINode[] children)
        : base(children)
    {
    }

    public ParallelAINode SetLimits(int minSuccesses = -1, int maxFailures = -1)
    {
        this.MinSuccesses = minSuccesses;
        this.MaxFailures = maxFailures;
        return this;
    }

    public override void OnOpen(AIContext context)
    {
        completedNodes.Clear();
        this.SuccessCount = 0;
        this.FailureCount = 0;
        base.OnOpen(context);
    }

    public override AINodeStatus Tick(AIContext context)
    {
        for (int i = 0; i < Children.Count; ++i)
        {
            if (!completedNodes.ContainsKey(i))
            {
                AINodeStatus result = Children[i].Execute(context);
                if (result == AINodeStatus.SUCCESS)
                {
                    ++SuccessCount;
                    completedNodes[i] = true;
                }
                else if (result == AINodeStatus.FAILURE)
                {
                    ++FailureCount;
                    completedNodes[i] = true;
                }
            }
        }

        // Success is checked first, so with SetLimits(1, 1) a tick where one child succeeds and
        // another fails returns SUCCESS.
        if (MinSuccesses > 0 && SuccessCount >= MinSuccesses)
        {
            return AINodeStatus.SUCCESS;
        }
        if (MaxFailures > 0 && FailureCount >= MaxFailures)
        {
            return AINodeStatus.FAILURE;
        }
        if (SuccessCount + FailureCount >= Children.Count)
        {
            return AINodeStatus.SUCCESS;
        }
        return AINodeStatus.ONGOING;
    }
}
