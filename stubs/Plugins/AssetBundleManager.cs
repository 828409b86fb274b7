// Stand-in for the AssetBundles manager plug-in (AssetBundleManager and its operations).
// No download: the manifest is there at once; a bundle asked for is "loaded" FramesToLoad frames
// later (counted with Time.frameCount), holding blank placeholder assets. Cached = loaded once.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public LoadedAssetBundle(AssetBundle assetBundle) { m_AssetBundle = assetBundle; }
    }

    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone() { return AssetBundleManager.HasManifest(); }
    }

    public static class AssetBundleManager
    {
        public const int FramesToLoad = 3;
        static bool manifest;
        static readonly Dictionary<string, int> loading = new Dictionary<string, int>();
        static readonly Dictionary<string, LoadedAssetBundle> loaded = new Dictionary<string, LoadedAssetBundle>();

        /// <summary>
        /// The url is ignored here, whereas the plug-in keeps it as the base address that bundle
        /// downloads are made from.
        /// </summary>
        public static void SetSourceAssetBundleURL(string url) { }

        public static AssetBundleLoadManifestOperation Initialize() { return LoadAssetBundleManifest(); }

        public static AssetBundleLoadManifestOperation LoadAssetBundleManifest()
        {
            manifest = true;
            return new AssetBundleLoadManifestOperation();
        }

        public static bool HasManifest() { return manifest; }

        public static void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest)
        {
            // isLoadingAssetBundleManifest is ignored and no dependencies are requested, whereas
            // the plug-in also loads a bundle's dependencies when that flag is false.
            Advance();
            if (!loaded.ContainsKey(assetBundleName) && !loading.ContainsKey(assetBundleName))
                loading[assetBundleName] = Time.frameCount;
        }

        static void Advance()
        {
            foreach (var name in new List<string>(loading.Keys))
            {
                if (Time.frameCount - loading[name] < FramesToLoad) continue;
                loading.Remove(name);
                loaded[name] = new LoadedAssetBundle(new AssetBundle { name = name });
            }
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            Advance();
            // error is always null in this stub, while the plug-in reports a failed download of
            // the bundle or of its dependencies through it.
            error = null;
            LoadedAssetBundle bundle;
            loaded.TryGetValue(assetBundleName, out bundle);
            return bundle;
        }

        public static bool HasAssetBundle(string assetBundleName, out string error)
        {
            return GetLoadedAssetBundle(assetBundleName, out error) != null;
        }

        public static bool HasAllAssetBundles(List<string> assetBundleNames, out string error)
        {
            error = null;
            foreach (var name in assetBundleNames)
                if (!HasAssetBundle(name, out error)) return false;
            return true;
        }

        public static bool HasAllAssetBundlesCached(List<string> assetBundleNames, out string error)
        {
            return HasAllAssetBundles(assetBundleNames, out error);
        }

        public static float GetProgress(List<string> assetBundleNames)
        {
            Advance();
            if (assetBundleNames.Count == 0) return 1f;
            float sum = 0;
            foreach (var name in assetBundleNames)
            {
                int start;
                if (loaded.ContainsKey(name)) sum += 1f;
                else if (loading.TryGetValue(name, out start)) sum += Mathf.Clamp01((Time.frameCount - start) / (float)FramesToLoad);
            }
            return sum / assetBundleNames.Count;
        }

        // For test isolation: forget the manifest and every bundle.
        public static void Reset()
        {
            manifest = false;
            loading.Clear();
            loaded.Clear();
        }
    }
}
