/*
 * Shows text looked up by key as flying text above the creature for the given seconds, 0.5 by
 * default, and always succeeds.
 */
using UnityEngine;

public class TalkAINode : TaskAINode
{

    private string NameKey;
    private float DurationInSeconds;
    public TalkAINode(string nameKey, float durationInSeconds = 0.5f)
    {
        this.NameKey = nameKey;
        this.DurationInSeconds = durationInSeconds;
    }

    public override AINodeStatus Tick(AIContext context)
    {
        context.Creature.SpawnFlyingText(TextManager.GetText(NameKey, string.Empty), this.DurationInSeconds);
        return AINodeStatus.SUCCESS;
    }
}
