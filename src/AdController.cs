using AnyThinkAds.Api;

/// <summary>
/// Creates the ad loaders and starts the ad SDK on first use.
/// </summary>
public class AdController
{
    private static AdController instance;

    public RewardAd rewardAd = new RewardAd();
    public InterAd interAd = new InterAd();
    public FullScreenAd fullScreenAd = new FullScreenAd();
    public FlowAd flowAd = new FlowAd();
    public BannerAd bannerAd = new BannerAd();

    public static AdController GetInstance()
    {
        if (instance == null)
        {
            instance = new AdController();
            ATSDKAPI.initSDK(UnionAdConfigs.app_id, UnionAdConfigs.app_key, new SDKResult());
        }
        return instance;
    }

    /// <summary>
    /// 聚合平台: 15 穿山甲, 8 广点通, 28 快手, 其他 topon
    /// </summary>
    public EnumClass.AdPlatfrom GetAdPlatfrom(int networkFirmId)
    {
        switch (networkFirmId)
        {
            case 15:
                return EnumClass.AdPlatfrom.csj;
            case 8:
                return EnumClass.AdPlatfrom.gdt;
            case 28:
                return EnumClass.AdPlatfrom.kwad;
            default:
                return EnumClass.AdPlatfrom.topon;
        }
    }
}
