/// <summary>
/// Each pass tries the Taunt ability with no target property.
/// </summary>
public class MagneticBeaconAI : TreeBasedAI
{
    public MagneticBeaconAI()
    {
        AddNode(new TurnBasedAbilityAINode("Taunt", null));
    }
}
