/*
 * Loads and shows the full-screen video placement through the TopOn interstitial API and reports
 * each stage. LoadFullScreenAd skips the request when an ad is ready. Otherwise it stores a new
 * trace id in ADManager and sends it, with the user token, as load options. ShowFullScreenAd shows
 * a ready ad or only starts a load, so a later call is needed to show it. FullVideoCallBack turns
 * close and show callbacks into EventBus messages, app log reports split by new and old users, ad
 * event requests and SNCC reports.
 */
using UnityEngine;
using AnyThinkAds.Api;
using AnyThinkAds.ThirdParty.MiniJSON;
using System.Collections.Generic;

/// <summary>
/// TopOn interstitial used as a full-screen video, on the full-video placement; it shares the
/// SDK's one interstitial listener with InterAd through InterstitialRouter.
/// </summary>
public class FullScreenAd : AdLoaderBase, IPlatfromFeed
{

    /// <summary>
    /// Assigned on first load. Once it is non-null the router has already been registered with the
    /// SDK.
    /// </summary>
    private FullVideoCallBack callback;

    public bool AdvPlaIsRead()
    {

        return ATInterstitialAd.Instance.hasInterstitialAdReady(MySentManager.GetInstance().GetFullVideoId());
    }

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    public void LoadFullScreenAd()
    {
        if (AdvPlaIsRead())
        {
            return;
        }

        if (callback == null)
        {
            callback = new FullVideoCallBack();
            // Only the router's full field is assigned, so a callback that InterAd stored in inter
            // stays in place.
            InterstitialRouter.instance.full = callback;
            ATInterstitialAd.Instance.setListener(InterstitialRouter.instance);
        }

        Dictionary<string, object> info = new Dictionary<string, object>();

        info.Add("UseRewardedVideoAsInterstitial", "0");
        info.Add("UserId", GameManager.GetInstance().GetGameData().token);

        // A new trace id is made for every load request; InterAd instead reuses the id already
        // held by ADManager.
        ADManager.GetInstance().SetFullTraceUUID(Constant.GetTransId());
        info.Add("UserExtraData", ADManager.GetInstance().full_trace_uuid);

        ATInterstitialAd.Instance.loadInterstitialAd(MySentManager.GetInstance().GetFullVideoId(), info);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_start_request", "topon", "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");

    }

    public void ShowFullScreenAd()
    {
        if (AdvPlaIsRead())
        {
            Debug.Log("显示插屏,预加载插屏");
            ATInterstitialAd.Instance.showInterstitialAd(MySentManager.GetInstance().GetFullVideoId());
        }
        else
        {
            Debug.Log("没有插屏，加载插屏");
            // The ad is not shown after this load; the caller has to call ShowFullScreenAd again
            // once it is ready.
            LoadFullScreenAd();
        }
    }
}

/// <summary>
/// Callbacks reach this class through InterstitialRouter's full slot. Reports use the platform
/// mapped from network_firm_id, except the load report, which is fixed to "topon".
/// </summary>
internal class FullVideoCallBack : ATInterstitialAdListener
{
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdClick :" + placementId);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_click", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        RequestUtils.JsonAdEvent("ad/adevent", 5, "click", callbackInfo);

        MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.FULL_SCREEN_VIDEO.ToString());
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdClose :" + placementId);

        JSONObject json = new JSONObject();

        json.AddField("adType", EnumClass.AdType.FULL_SCREEN_VIDEO.ToString());
        // is_complete is always true on close; no check is made of whether the video played to the
        // end.
        json.AddField("is_complete", true);
        EventBus.GetInstance().Emit("--ad-close--", json);

        MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        // A completion report always goes out, followed by one of the new-user or old-user
        // variants, chosen by Constant.IsNewUser.
        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_complete_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
    }

    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdEndPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onFullVideoAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("Developer callback onFullVideoAdLoad :" + placementId);
        MySentManager.GetInstance().reportAppLog("full_report_rewardad_loaded", "topon", "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
    }

    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        // Load failures are only logged; no retry starts here.
        Debug.Log("Developer callback onFullVideoAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);

    }

    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdShow :" + placementId);

        Debug.Log("广告展示成功：当前广告平台：" + callbackInfo.sub_channel + "当前ecpm：" + callbackInfo.adsource_price);

        MySentManager.GetInstance().reportAppLog("full_report_rewardad_show", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_show_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("full_report_rewardad_show_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "full_video", ADManager.GetInstance().adSlot.full_slot_id, "FullScreenAd");
        }

        // Full-screen video uses event code 5 for both view and click reports.
        RequestUtils.JsonAdEvent("ad/adevent", 5, "view", callbackInfo);

        MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.FULL_SCREEN_VIDEO.ToString());
        MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.FULL_SCREEN_VIDEO.ToString(), callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price);
    }

    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onFullVideoAdStartPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToShow(string placementId)
    {
        Debug.Log("Developer callback onFullVideoAdFailedToShow :" + placementId);
    }
}
