/// <summary>
/// Creature settings holding one creatures level, set once at construction.
/// </summary>
public class Boss1AIConfig : CreatureConfig
{
    public int CreaturesLevel;

    public Boss1AIConfig(int creaturesLevel)
    {
        CreaturesLevel = creaturesLevel;
    }
}
