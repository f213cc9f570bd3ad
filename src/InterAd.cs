/*
 * Loads and shows the interstitial placement through the TopOn interstitial API, with callbacks
 * routed through InterstitialRouter's inter slot. LoadInterAd returns early while an ad is ready
 * or still loading. Otherwise it sends a request tagged with the user token and ADManager's
 * current interstitial trace id. ShowInterAd shows a ready ad or only starts a load.
 */
using System;
using UnityEngine;
using AnyThinkAds.Api;
using System.Collections.Generic;

public class InterAd : AdLoaderBase, IPlatfromFeed
{
    private InterstitalCallback callback;

    public bool AdvPlaIsRead()
    {
        return ATInterstitialAd.Instance.hasInterstitialAdReady(MySentManager.GetInstance().GetInterId());
    }

    public Boolean IsLoading() {
        // Reads the SDK status JSON. The ad counts as loading only when an "isLoading" field
        // prints as "true".
        JSONObject isLoadingOBJ = new JSONObject(ATInterstitialAd.Instance.checkAdStatus(MySentManager.GetInstance().GetInterId()));
        Debug.Log(isLoadingOBJ);
        return (
                    isLoadingOBJ != null &&
                    isLoadingOBJ.HasField("isLoading")
                    && isLoadingOBJ["isLoading"].ToString() == "true"
               );
    }

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    /// <summary>
    /// This string is the one EcpmGroupBase.getData compares against to pick the interstitial JSON.
    /// </summary>
    protected override string getAdType()
    {
        return EnumClass.AdType.INTERSTITIAL.ToString();
    }

    public void LoadInterAd()
    {
        Debug.Log("AD111加载Inter");
        if (AdvPlaIsRead() || IsLoading())
        {
            return;
        }

        if (callback == null)
        {
            callback = new InterstitalCallback();
            InterstitialRouter.instance.inter = callback;
            ATInterstitialAd.Instance.setListener(InterstitialRouter.instance);
        }

        Dictionary<string, object> info = new Dictionary<string, object>();
        info.Add("UseRewardedVideoAsInterstitial", "0");
        info.Add("UserId", GameManager.GetInstance().GetGameData().token);
        // Unlike FullScreenAd, the trace id is not regenerated here.
        info.Add("UserExtraData", ADManager.GetInstance().instl_trace_uuid);
        ATInterstitialAd.Instance.loadInterstitialAd(MySentManager.GetInstance().GetInterId(), info);
        MySentManager.GetInstance().reportAppLog("report_interstitial_request", "topon", "inter", ADManager.GetInstance().adSlot.inter_slot_id, "InsterAd");
    }



    public void ShowInterAd()
    {
        if (AdvPlaIsRead())
        {
            Debug.Log("显示插屏");
            ATInterstitialAd.Instance.showInterstitialAd(MySentManager.GetInstance().GetInterId());
        }
        else
        {
            Debug.Log("没有插屏，加载插屏");
            LoadInterAd();
        }
    }
}
