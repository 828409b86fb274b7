/*
 * Owns the root node and drives one tick of it. Afterwards it closes nodes recorded as open that
 * the context did not reach this tick.
 */
using System.Collections.Generic;

public class Tree
{
    public Dictionary<AINode, bool> OpenNodes = new Dictionary<AINode, bool>();
    private List<AINode> NodesToClose = new List<AINode>();
    protected RootAINode root = new RootAINode();

    public Tree()
    {
    }

    public void Add(AINode node)
    {
        root.Add(node);
    }

    public void Tick(AIContext context)
    {
        context.Tree = this;
        context.Clear();
        root.Tick(context);
        NodesToClose.Clear();
        foreach (KeyValuePair<AINode, bool> entry in OpenNodes)
        {
            if (!context.OpenNodes.ContainsKey(entry.Key))
            {
                entry.Key.OnClose(context);
                NodesToClose.Add(entry.Key);
            }
        }
        // Removal waits until after the loop because changing a dictionary while enumerating it
        // throws.
        for (int i = 0; i < NodesToClose.Count; i++)
        {
            OpenNodes.Remove(NodesToClose[i]);
        }
    }
}
