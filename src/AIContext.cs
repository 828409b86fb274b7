/*
 * Carries what one creature's AI evaluation needs: the battle, the creature, the AI and two node
 * maps. OpenNodes marks nodes entered since the last Clear. Open state lives in Tree.OpenNodes,
 * which Clear leaves untouched. CloseNode removes a node from both maps.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIContext
{
    public Battle Battle { get; private set; }
    public Creature Creature { get; private set; }
    public CreatureAI AI { get; private set; }
    public Tree Tree;

    public Dictionary<AINode, bool> OpenNodes = new Dictionary<AINode, bool>(); 

    public AIContext(Battle battle, Creature creature, CreatureAI ai)
    {
        Battle = battle;
        Creature = creature;
        AI = ai;
    }

    public void Clear()
    {
        OpenNodes.Clear();
    }

    public bool IsNodeOpen(AINode node)
    {
        // Tree must be assigned before any node executes, because open state is read from it.
        return Tree.OpenNodes.ContainsKey(node);
    }

    public void EnterNode(AINode node)
    {
        OpenNodes[node] = true;
    }

    public void OpenNode(AINode node)
    {
        Tree.OpenNodes[node] = true;
    }

    public void TickNode(AINode node)
    {
    }

    public void CloseNode(AINode node)
    {
        Tree.OpenNodes.Remove(node);
        OpenNodes.Remove(node);
    }

    public void ExitNode(AINode node)
    {
    }
}
