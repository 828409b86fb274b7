using System.Collections.Generic;
using UnityEngine;

using AssetBundles;
using System.Text.RegularExpressions;

public sealed class ResourceManager
{
    /// <summary>
    /// Outcome of one prefab-name match, stored for failures too so names outside the bundle form
    /// skip the regex on later calls.
    /// </summary>
    private struct CachedRegexResult
    {
        public string assetBundleName;
        public string assetName;
        public bool success;
    }

    private static ResourceManager Inst;
	private Dictionary<string, UnityEngine.Object> NameToResource;

    private static Regex ExtractAssetBundleName = new Regex(@"^assets:\/\/(.*?)\/(.*?)$");
    private static Dictionary<string, CachedRegexResult> CachedRegexResults = new Dictionary<string, CachedRegexResult>();

    public static ResourceManager Instance
    {
        get
        {
            if (Inst == null)
            {
                Inst = new ResourceManager();
            }
            return Inst;
        }
    }

    /// <summary>
    ///  Forces a re-creation of this singleton
    /// </summary>
    public static void Reset()
    {
        Inst = null;
    }

    private ResourceManager()
    {
        Init();
    }

    public void Init()
    {
		NameToResource = new Dictionary<string,UnityEngine.Object>();
    }

    public void Update()
    {

    }

    /// <summary>
    ///  loads a resource into memory if it already hasn't been loaded, and returns the object
    /// </summary>
    /// <param name="r_name">The name of the resouce should be directory/name, but not include 
    /// the actual extension. This file must be locted under the Assets/Resources folder.</param>
    /// <returns>The resource</returns>
    public T LoadResource<T>(string r_name) where T : Object
    {
        if (r_name == null) { return null; }

        // Check if delayed resource loading is available
        string assetBundleName;
        string assetName;
        // Bundle names bypass the cache and return null when the bundle is not loaded or holds no
        // asset of that name and type.
        if (ResourceManager.GetAssetBundleFromPrefabName(r_name, out assetBundleName, out assetName))
        {
            string error;
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error);
            T result = null;
            if (bundle != null && bundle.m_AssetBundle != null) {
                result = bundle.m_AssetBundle.LoadAsset<T>(assetName);
            }
            return result;
        }

        // A cached entry is returned even when it is null, so a name that failed once keeps
        // returning null until Reset; the cache is keyed by name only, so asking for the same name
        // as another type casts the cached object and may give null.
        UnityEngine.Object result_object = null;

        // If the object is already loaded, use that one
        if (NameToResource.TryGetValue(r_name, out result_object))
        {
            return result_object as T;
        }

        // For sprites the first sub-asset found at the path is used, since LoadAll returns every
        // sprite stored there; other types use Resources.Load and a cast, which gives null when
        // the asset is of another type.
        if (typeof(T) == typeof(UnityEngine.Sprite))
        {
            T[] resources = Resources.LoadAll<T>(r_name);
            if (resources != null && resources.Length > 0) {
                result_object = resources[0];
            }
        }
        else
        {
            result_object = Resources.Load(r_name) as T;
        }

        NameToResource[r_name] = result_object;
        return result_object as T;
    }

    /// <summary>
    /// Loads the specified sprite. This method works in a similar way to regular LoadResource
    /// in that it is able to load a cached instance of any resource.
    /// </summary>
    /// <param name="sprite_sheet_name">Sprite sheet name, can be null in which case sprite name 
    /// is treated as just a regular resource that has been cached</param>
    /// <param name="sprite_name">Sprite name, cannot be null</param>
    /// <returns>The matching sprite, or null if it could not be found.</returns>
    public Sprite LoadSprite(string sprite_sheet_name, string sprite_name)
    {
        if (sprite_name == null) { return null; }
        if (sprite_sheet_name == null)
        {
            return LoadResource<Sprite>(sprite_name);
        }

        // Check if delayed resource loading is available
        string assetBundleName;
        string assetName;
        // Only sprite_name is tested for the bundle form, and the sheet name plays no part on that
        // path.
        if (ResourceManager.GetAssetBundleFromPrefabName(sprite_name, out assetBundleName, out assetName))
        {
            string error;
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error);
            Sprite result = null;
            if (bundle != null && bundle.m_AssetBundle != null) {
                result = bundle.m_AssetBundle.LoadAsset<Sprite>(assetName);
            }
            return result;
        }

        UnityEngine.Object result_object = null;
        // On a miss, the whole sheet is loaded and every sprite in it is cached under its own
        // name, so later requests for sibling sprites hit the cache; if several sprites share a
        // name, the last one found is returned and cached.
        if (!NameToResource.TryGetValue(sprite_name, out result_object))
        {
            Sprite[] allSprites = Resources.LoadAll<Sprite>(sprite_sheet_name);
            foreach (Sprite sprite in allSprites)
            {
                if (sprite.name == sprite_name)
                {
                    result_object = sprite;
                }
                NameToResource[sprite.name] = sprite;
            }
        }
        else if (!result_object)
        {
            // A cached entry that is null or a destroyed object triggers the same sheet reload,
            // because Unity's object truthiness is false for both.
            Sprite[] allSprites = Resources.LoadAll<Sprite>(sprite_sheet_name);
            foreach (Sprite sprite in allSprites)
            {
                if (sprite.name == sprite_name)
                {
                    result_object = sprite;
                }
                NameToResource[sprite.name] = sprite;
            }
        }

        // Returns null when the sheet has no sprite by that name, and nothing is cached under
        // sprite_name in that case.
        return result_object as Sprite;
    }

    public GameObject SpawnResource(string r_name)
    {
        if (r_name == null) { return null; }
        // The loaded original stays cached while each call instantiates a new copy; null is
        // returned when the name loads nothing.
        GameObject original = LoadResource<GameObject>(r_name);
        GameObject obj = null;

        if (original != null)
        {
            obj = GameObject.Instantiate(original);
        }

        return obj;
    }

    public static bool GetAssetBundleFromPrefabName(string prefabName, out string assetBundleName, out string assetName) {
        // The outputs are cleared first, so every false return leaves both of them null.
        assetBundleName = null;
        assetName = null;
        if (prefabName == null) { return false; }

        // We do a lot of these function calls per second, so lets cache results
        CachedRegexResult cachedResult;
        if (CachedRegexResults.TryGetValue(prefabName, out cachedResult)) {
            assetBundleName = cachedResult.assetBundleName;
            assetName = cachedResult.assetName;
            return cachedResult.success;
        }

        var assetBundleMatch = ExtractAssetBundleName.Match(prefabName);
        if (assetBundleMatch.Success) {
            assetBundleName = assetBundleMatch.Groups[1].Value;
            assetName = assetBundleMatch.Groups[2].Value;
            CachedRegexResults[prefabName] = new CachedRegexResult {
                assetBundleName = assetBundleName,
                assetName = assetName,
                success = true,
            };
            return true;
        }

        CachedRegexResults[prefabName] = new CachedRegexResult {
            assetBundleName = null,
            assetName = null,
            success = false,
        };
        return false;
    }
}
