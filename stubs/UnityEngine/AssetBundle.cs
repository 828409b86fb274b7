// Stand-in for UnityEngine.AssetBundle: a loaded bundle whose assets are blank placeholders,
// asked of Resources like any missing content.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.Load(this.name + "/" + name, typeof(T)) as T;
        }
    }
}
