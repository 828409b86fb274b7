/// <summary>
/// A callback with no parameters and no result, typed for asset loading.
/// </summary>
public delegate void AssetLoadingCallback();
