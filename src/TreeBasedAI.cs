/*
 * Base for tree AIs: subclasses add nodes in their constructors, and each Think call ticks the
 * tree.
 */
using UnityEngine;

public abstract class TreeBasedAI : CreatureAI
{
    protected Tree Tree = new Tree();

    protected TreeBasedAI()
    {
    }

    protected void AddNode(AINode aiNode)
    {
        Tree.Add(aiNode);
    }

    public override void Think(AIContext context)
    {
        Tree.Tick(context);
    }
}
