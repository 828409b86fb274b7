/*
 * Creature settings carrying a minimum number of creatures, set once at construction.
 */
using Random = UnityEngine.Random;

public class SwarmAIConfig : CreatureConfig
{
    public int MinNumberOfCreatures;

    public SwarmAIConfig(int minNumberOfCreatures)
    {
        MinNumberOfCreatures = minNumberOfCreatures;
    }
}
