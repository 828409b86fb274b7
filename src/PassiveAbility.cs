/// <summary>
/// Ability subtype built from a name key and id; its asset-bundle request adds nothing to the given
/// collection.
/// </summary>
public class PassiveAbility : Ability, IRequiresAssetBundles
{
    public PassiveAbility(string nameKey, int id) : base(nameKey, id)
    {
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {

    }
}
