using System.Collections.Generic;
using AnyThinkAds.Api;

/// <summary>
/// TopOn banner on the banner placement; it is loaded again after each removal.
/// </summary>
public class BannerAd
{
    public void LoadBannerAd()
    {
        ATBannerAd.Instance.loadBannerAd(ADManager.GetInstance().adSlot.banner_slot_id, new Dictionary<string, object>());
    }

    public void showBannerAd(int pos)
    {
        ATBannerAd.Instance.showBannerAd(ADManager.GetInstance().adSlot.banner_slot_id);
    }

    public void removeBannerAd()
    {
        ATBannerAd.Instance.cleanBannerAd(ADManager.GetInstance().adSlot.banner_slot_id);
        LoadBannerAd();
    }
}
