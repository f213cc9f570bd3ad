/*
 * Handles interstitial ad events from the AnyThink SDK. InterstitalCallback logs each event; for
 * show, click and close it sends an app-log report through MySentManager plus a new-user or
 * old-user variant chosen by Constant.IsNewUser(), and show and click also send an ad event
 * through RequestUtils.JsonAdEvent and an SNCC report. Show and close both emit "--ad-close--" on
 * EventBus, so subscribers receive it twice per ad and tell the two apart by is_complete.
 * InterstitialRouter is one shared listener that forwards every callback to its inter or full
 * listener by placement id.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using AnyThinkAds.Api;
using UnionUtils;

class InterstitalCallback : ATInterstitialAdListener
{
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
    {
     
        Debug.Log("Developer callback onInterstitialAdClick :" + placementId);

        // The platform label comes from the callback's network_firm_id; the slot id is always the
        // inter slot from ADManager.
        MySentManager.GetInstance().reportAppLog("report_interstitial_click", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");

        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_click_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_click_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        // This listener passes 4 for both click and view events; RewardAd passes 1.
        RequestUtils.JsonAdEvent("ad/adevent", 4, "click", callbackInfo);

        MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.INTERSTITIAL.ToString());
    }

    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdClose :" + placementId);

        // is_complete true marks the close; the show handler emits the same event name with false.
        JSONObject json = new JSONObject();
        json.AddField("adType", EnumClass.AdType.INTERSTITIAL.ToString());
        json.AddField("is_complete", true);

        EventBus.GetInstance().Emit("--ad-close--", json);



        MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");

        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_dismiss_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
    }

    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdEndPlayingVideo :" + placementId);
    }

    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onInterstitialAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdLoad(string placementId)
    {
        Debug.Log("Developer callback onInterstitialAdLoad :" + placementId);

        // No callbackInfo arrives on load, so the platform is reported as the fixed "topon" label
        // and no user variant is sent.
        MySentManager.GetInstance().reportAppLog("report_interstitial_loaded", "topon", "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
    }

    /// <summary>
    /// Load failures, like the video start, end and play-failure events, are only logged; nothing
    /// is retried or emitted.
    /// </summary>
    public void onInterstitialAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Developer callback onInterstitialAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
    {

        Debug.Log("Developer callback onInterstitialAdShow :" + placementId);

        // Emitted first in this handler, with is_complete false, under the same event name the
        // close handler uses with true.
        JSONObject json = new JSONObject();
        json.AddField("adType", EnumClass.AdType.INTERSTITIAL.ToString());
        json.AddField("is_complete", false);

        EventBus.GetInstance().Emit("--ad-close--", json);

        // A fresh transaction id is stored as the interstitial trace UUID on each show.
        ADManager.GetInstance().SetInstlTraceUUID(Constant.GetTransId());

        MySentManager.GetInstance().reportAppLog("report_interstitial_show", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");

        if (Constant.IsNewUser())
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_show_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        else
        {
            MySentManager.GetInstance().reportAppLog("report_interstitial_show_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
        }
        Debug.Log("广告展示成功：当前广告平台：" + callbackInfo.sub_channel + "当前ecpm：" + callbackInfo.adsource_price);
        RequestUtils.JsonAdEvent("ad/adevent", 4, "view", callbackInfo);
        MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.INTERSTITIAL.ToString());

        // Besides the show report, this TopOn report also carries the ad unit id and
        // adsource_price.
        MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.INTERSTITIAL.ToString(), callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price);
    }

    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Developer callback onInterstitialAdStartPlayingVideo :" + placementId);
    }

    /// <summary>
    /// Only logged: no "--ad-close--" event is emitted, so code waiting on that event gets no
    /// signal for a failed show.
    /// </summary>
    public void onInterstitialAdFailedToShow(string placementId)
    {
        Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
    }
}

/// <summary>
/// The SDK keeps one interstitial listener for every placement. InterAd and FullScreenAd both
/// register this one, and it hands each callback to the listener of its placement.
/// </summary>
class InterstitialRouter : ATInterstitialAdListener
{
    /// <summary>
    /// Shared by every registrant; inter and full must be set before the SDK delivers events, since
    /// a null target makes the forward silently do nothing.
    /// </summary>
    public static readonly InterstitialRouter instance = new InterstitialRouter();
    public ATInterstitialAdListener inter, full;

    private ATInterstitialAdListener For(string placementId)
    {
        // Only an exact string match with MySentManager's full-video id routes to full; every
        // other id, including null, goes to inter.
        return placementId == MySentManager.GetInstance().GetFullVideoId() ? full : inter;
    }

    /// <summary>
    /// Each method picks its target per call, so reassigning inter or full takes effect from the
    /// next event.
    /// </summary>
    public void onInterstitialAdLoad(string placementId) { For(placementId)?.onInterstitialAdLoad(placementId); }
    public void onInterstitialAdLoadFail(string placementId, string code, string message) { For(placementId)?.onInterstitialAdLoadFail(placementId, code, message); }
    public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo) { For(placementId)?.onInterstitialAdShow(placementId, callbackInfo); }
    public void onInterstitialAdFailedToShow(string placementId) { For(placementId)?.onInterstitialAdFailedToShow(placementId); }
    public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo) { For(placementId)?.onInterstitialAdClose(placementId, callbackInfo); }
    public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo) { For(placementId)?.onInterstitialAdClick(placementId, callbackInfo); }
    public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo) { For(placementId)?.onInterstitialAdStartPlayingVideo(placementId, callbackInfo); }
    public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo) { For(placementId)?.onInterstitialAdEndPlayingVideo(placementId, callbackInfo); }
    public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message) { For(placementId)?.onInterstitialAdFailedToPlayVideo(placementId, code, message); }
}
