/*
 * Banner subclass that passes its arguments straight to Banner, so the non-zero id rule applies,
 * and overrides the click hook.
 */
using UnityEngine;

public class LotteryBanner : Banner
{
    public LotteryBanner(string nameKey, int id = 0)
        : base(nameKey, id)
    {
    }

    public override void BannerClick()
    {
    }
}
