/*
 * Base class for leaf nodes that act or test rather than wrap children.
 */
using UnityEngine;

public abstract class TaskAINode : AINode
{
    protected TaskAINode()
    {
    }
}
