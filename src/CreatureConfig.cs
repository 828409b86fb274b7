/// <summary>
/// Empty abstract base for creature config types such as BasicEnemyConfig and SwarmAIConfig.
/// </summary>
public abstract class CreatureConfig
{
    protected CreatureConfig()
    {
    }
}
