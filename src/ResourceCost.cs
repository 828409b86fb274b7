/// <summary>
/// An immutable pairing of a resource type with an amount, set only at construction and read
/// through getters.
/// </summary>
public class ResourceCost
{
    private ResourceType ResourceType;
    private int Amount;

    public ResourceCost(ResourceType type, int amount)
    {
        ResourceType = type;
        Amount = amount;
    }

    public ResourceType GetResourceType()
    {
        return ResourceType;
    }

    public int GetAmount()
    {
        return Amount;
    }
}
