/*
 * Runs children in order, returning at the first that does not succeed, and succeeds once all have
 * succeeded. With HasMemory it resumes at the child that returned ONGOING. Without it, every tick
 * restarts at the first child and re-runs children that already succeeded. OnOpen resets the
 * position and, when IsRandom is set, shuffles the children in place.
 */
using UnityEngine;

public class SequenceAINode : CompositeAINode
{
    private int index;
    public bool HasMemory;
    public bool IsRandom;

    public SequenceAINode(params AINode[] children)
        : base(children)
    {
    }

    public SequenceAINode SetMemory(bool hasMemory)
    {
        this.HasMemory = hasMemory;
        return this;
    }

    public SequenceAINode SetRandom(bool isRandom)
    {
        this.IsRandom = isRandom;
        return this;
    }

    public override void OnOpen(AIContext context)
    {
        this.index = 0;

        if (IsRandom)
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                AINode temp = Children[i];
                int ni = Random.Range(i, Children.Count);
                Children[i] = Children[ni];
                Children[ni] = temp;
            }
        }
    }

    public override AINodeStatus Tick(AIContext context)
    {
        if (!HasMemory)
        {
            index = 0;
        }
        while (index < Children.Count)
        {
            AINodeStatus result = Children[index].Execute(context);
            if (result != AINodeStatus.SUCCESS)
            {
                return result;
            }
            ++index;
        }
        return AINodeStatus.SUCCESS;
    }
}
