/*
 * Collects the set of bundle names that some content needs. Objects are handed this collector to
 * add their bundles, asset names in the bundle form add their bundle, and a visited table makes an
 * object reached again through AddRequiredAssetBundles contribute nothing more.
 */
using System.Collections.Generic;
using System.Linq;

public class RequiredAssetBundles
{
    private Dictionary<string, bool> AssetBundles = new Dictionary<string, bool>();
    private Dictionary<IRequiresAssetBundles, bool> VisitedObjects = new Dictionary<IRequiresAssetBundles, bool>();

    public void AddAssetBundle(string assetBundleName)
    {
        AssetBundles[assetBundleName] = true;
    }

    // Not optimized in any way, but only used for errors and installation so no need to optimize
    public void AddAsset(string assetName)
    {
        string assetBundleName;
        string internalName;
        if (ResourceManager.GetAssetBundleFromPrefabName(assetName, out assetBundleName, out internalName))
        {
            AddAssetBundle(assetBundleName);
        }
    }

    public void AddRequiredAssetBundles(IRequiresAssetBundles obj)
    {
        if (obj == null || MarkedAsVisited(obj)) { return; }
        obj.GetRequiredAssetBundles(this);
    }

    /// <summary>
    /// Marks on first check: returns false the first time an object is seen and true on every later
    /// call.
    /// </summary>
    public bool MarkedAsVisited(IRequiresAssetBundles checkingObject)
    {
        if (VisitedObjects.ContainsKey(checkingObject))
        {
            return true;
        }

        VisitedObjects[checkingObject] = true;
        return false;
    }

    public List<string> GetAssetBundleNames()
    {
        return AssetBundles.Keys.ToList();
    }
}
