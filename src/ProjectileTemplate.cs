/// <summary>
/// Holds a projectile's prefab name and its creation and destruction sound names, each null unless
/// given, and reports all three through AddAsset when asked for required asset bundles, null ones
/// included.
/// </summary>
public class ProjectileTemplate : IRequiresAssetBundles
{
    public readonly string PrefabName;
    public readonly string CreationSound;
    public readonly string DestructionSound;

    public ProjectileTemplate(string prefabName = null, string creationSound = null, string destructionSound = null)
    {
        PrefabName = prefabName;
        CreationSound = creationSound;
        DestructionSound = destructionSound;
    }

    public void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles)
    {
        requiredAssetBundles.AddAsset(PrefabName);
        requiredAssetBundles.AddAsset(CreationSound);
        requiredAssetBundles.AddAsset(DestructionSound);
    }
}
