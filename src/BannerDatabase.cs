/*
 * Keeps one lazily created registry of banners keyed by name key, filled by the constructor with
 * two LotteryBanner entries stored under the base Banner type. Lookups of unknown keys log an
 * error and return null.
 */
using System.Collections.Generic;
using System.Linq;

public class BannerDatabase
{
    private static BannerDatabase _Instance;
    private int LoadHandle = -1;
    private Dictionary<string, Banner> Banners = new Dictionary<string, Banner>();

    private static event GenericDelegate OnLoad;

    public static BannerDatabase Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new BannerDatabase();
            return _Instance;
        }
    }

    public BannerDatabase()
    {
        LoadFromCode();
    }

    private void Add(Banner banner)
    {
        Banners[banner.GetNameKey()] = banner;
    }

    public Banner Get(string nameKey)
    {
        Banner banner;
        if (Banners.TryGetValue(nameKey, out banner))
            return banner;
        GameLogic.DebugLogError("Could not find Banner with nameKey (" + nameKey + ")");
        return null;
    }

    private void LoadFromCode()
    {
        Add(new LotteryBanner("Banner2", 2));
        Add(new LotteryBanner("Banner3", 3));
    }

    public List<Banner> GetBanners()
    {
        // ToList copies the values into a new list, so changes to that list leave the registry
        // untouched.
        return Banners.Values.ToList();
    }
}
