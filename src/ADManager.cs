/// <summary>
/// Ad placement ids from the server config, and the trace ids sent with each ad.
/// </summary>
public class ADManager
{
    /// <summary>
    /// Placement ids copied from the server config by SetAdSetting. BannerAd reads banner_slot_id
    /// from here.
    /// </summary>
    public class AdSlot
    {
        public string reward_slot_id;
        public string inter_slot_id;
        public string full_slot_id;
        public string flow_slot_id;
        public string banner_slot_id;
    }

    /// <summary>
    /// Created on the first GetInstance call and kept for the whole run.
    /// </summary>
    private static ADManager instance;

    public AdSlot adSlot = new AdSlot();

    /// <summary>
    /// Each trace id keeps the last value set until its setter replaces it.
    /// </summary>
    public string reward_trace_uuid;
    public string instl_trace_uuid;
    public string full_trace_uuid;
    public string flow_trace_uuid;

    /// <summary>
    /// 当前播放广告的聚合位 id
    /// </summary>
    public string slot_id;

    public static ADManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ADManager();
        }
        return instance;
    }

    /// <summary>
    /// Takes the placement ids from the config and preloads the ads.
    /// </summary>
    public void SetAdSetting()
    {
        // This needs GameManager's game data with its config already loaded.
        GameData.Config config = GameManager.GetInstance().GetGameData().config;
        adSlot.reward_slot_id = config.reward_id;
        adSlot.inter_slot_id = config.inter_id;
        adSlot.full_slot_id = config.full_id;
        adSlot.flow_slot_id = config.flow_id;
        adSlot.banner_slot_id = config.banner_id;

        // The ids are copied above before the loaders start, because the loaders read them from
        // adSlot. On first use, AdController.GetInstance also starts the ad SDK before any load.
        AdController ad = AdController.GetInstance();
        ad.rewardAd.loadRewardAd();
        ad.interAd.LoadInterAd();
        ad.fullScreenAd.LoadFullScreenAd();
        ad.flowAd.LoadFlowAd();
        ad.bannerAd.LoadBannerAd();
    }

    public void SetRewardTraceUUID(string uuid)
    {
        reward_trace_uuid = uuid;
    }

    public void SetInstlTraceUUID(string uuid)
    {
        instl_trace_uuid = uuid;
    }

    public void SetFullTraceUUID(string uuid)
    {
        full_trace_uuid = uuid;
    }

    public void SetFlowTraceUUID(string uuid)
    {
        flow_trace_uuid = uuid;
    }

    public void SetSoltId(string id)
    {
        slot_id = id;
    }
}
