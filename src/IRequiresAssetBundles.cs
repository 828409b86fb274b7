/// <summary>
/// Implementers add the asset bundles they need into the collector.
/// </summary>
public interface IRequiresAssetBundles
{
	void GetRequiredAssetBundles(RequiredAssetBundles requiredAssetBundles);
}
