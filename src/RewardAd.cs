/*
 * Wraps the AnyThink rewarded video for the placement id returned by MySentManager.GetRewardId().
 * loadRewardAd registers one listener on first use, may set the SDK channel, passes the player
 * token and a JSON of player and trace data with the load request, then reports the request.
 * showRewardAd shows a ready ad; otherwise it shows a toast, starts a load unless one is in
 * progress, and calls cbFail at once. The nested listener reports load, show, completion and click
 * events, feeds load results back through AdController's rewardAd.setLoadSuccess, and on reward
 * emits "--ad-close--" with platform, ecpm and is_complete true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using AnyThinkAds.Api;
using Debug = UnityEngine.Debug;
using UnionUtils;
using System;

public class RewardAd : AdLoaderBase, IPlatfromFeed
{
    private ATCallbackListener callbackListener;
    /// <summary>
    /// Parses the SDK status JSON for the reward placement and returns an ATCallbackInfo built from
    /// its adInfo field, or null when that field is absent.
    /// </summary>
    public ATCallbackInfo checkAdStatus()
    {
        ATCallbackInfo result = null;
        string tempStr = ATRewardedVideo.Instance.checkAdStatus(MySentManager.GetInstance().GetRewardId());
        JSONObject temp = new JSONObject(tempStr);
        Debug.Log("RewardAd111 checkAdStatus " + temp + temp.HasField("adInfo"));
        if (temp.HasField("adInfo"))
        {
            result = new ATCallbackInfo(temp["adInfo"]);
        }
        return result;
    }

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.REWARD_VIDEO.ToString();
    }

    /// <summary>
    /// True only when the status JSON has isLoading and its text form is exactly "true"; a missing
    /// field yields false.
    /// </summary>
    public bool IsLoading()
    {
        string tempStr = ATRewardedVideo.Instance.checkAdStatus(MySentManager.GetInstance().GetRewardId());
        JSONObject temp = new JSONObject(tempStr);
        Debug.Log(temp);
        if (temp != null && temp.HasField("isLoading") && temp["isLoading"].ToString() == "true")
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Asks the SDK whether an ad for the reward placement is ready; showRewardAd branches on this.
    /// </summary>
    public bool AdvPlaIsRead()
    {
        return ATRewardedVideo.Instance.hasAdReady(MySentManager.GetInstance().GetRewardId());
    }

    public void loadRewardAd()
    {
        // The listener is created and registered only on the first load; later loads reuse it.
        if (callbackListener == null)
        {
            callbackListener = new ATCallbackListener();
            Debug.Log("Developer init video....placementId:" + MySentManager.GetInstance().GetRewardId());
            ATRewardedVideo.Instance.setListener(callbackListener);
        }


        // Sets the SDK channel from the player's group only when playerInfo exists and
        // Constant.IsNullStr returns true for that group.
        if(GameManager.GetInstance().GetGameData().playerInfo != null && Constant.IsNullStr(GameManager.GetInstance().GetGameData().playerInfo.group))
        {
            ATSDKAPI.setChannel(Constant.GetGroup(GameManager.GetInstance().GetGameData().playerInfo.group));
        }
        Dictionary<string, string> settings = new Dictionary<string, string>();
        settings.Add("UserId", GameManager.GetInstance().GetGameData().token);
        // Must run before the extra data is built: the new transaction id becomes
        // reward_trace_uuid, which is read below as trans_uuid, so each load request carries its
        // own id.
        ADManager.GetInstance().SetRewardTraceUUID(Constant.GetTransId());
        JSONObject data = new JSONObject();

        // appver is added only when game data has a data object and the player fields only when
        // playerInfo exists, so the JSON can hold just trans_uuid.
        if(GameManager.GetInstance().GetGameData().data != null)
        {
            data.AddField("appver", GameManager.GetInstance().GetGameData().data.version);
        }
        

        if (GameManager.GetInstance().GetGameData().playerInfo != null)
        {
            // The value "common_xxxxx" for aid or group is sent as an empty string; other values
            // pass through unchanged.
            data.AddField("aid", GameManager.GetInstance().GetGameData().playerInfo.aid == "common_xxxxx" ? "" : GameManager.GetInstance().GetGameData().playerInfo.aid);
            data.AddField("group", GameManager.GetInstance().GetGameData().playerInfo.group == "common_xxxxx" ? "" : GameManager.GetInstance().GetGameData().playerInfo.group);
            data.AddField("promotion", GameManager.GetInstance().GetGameData().playerInfo.promotion);
            data.AddField("wechat_binded", GameManager.GetInstance().GetGameData().playerInfo.wechat_binded);
        }
        data.AddField("trans_uuid", ADManager.GetInstance().reward_trace_uuid);
        
        // The SDK settings carry the token as UserId and the serialized JSON as UserExtraData.
        settings.Add("UserExtraData", data.ToString());
        ATRewardedVideo.Instance.loadVideoAd(MySentManager.GetInstance().GetRewardId(), settings);
        // The request report is sent right after loadVideoAd is called, not when the load
        // finishes.
        MySentManager.GetInstance().reportAppLog("report_rewardad_start_request", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
    }

    public void showRewardAd(Action<JSONObject> cbComplete = null, Action cbFail = null)
    {

        if (AdvPlaIsRead())
        {
            Debug.Log("Developer show video....");

            // In debug mode a toast shows "<platform>:ecpm=<price>,level=<segment_id>" for the
            // cached ad before it is shown; no toast appears if checkAdStatus returns null.
            if (MySentManager.GetInstance().IsDebug())
            {
                Debug.Log("RewardAd111 checkAdStatus111");
                ATCallbackInfo callInfo = checkAdStatus();
                if (callInfo != null)
                {
                    string tempurl = AdController.GetInstance().GetAdPlatfrom(callInfo.network_firm_id).ToString() + ":ecpm=" + callInfo.adsource_price + ",level=" + callInfo.segment_id;
                    GameCtrl.GetInstance().OpenToastUI(tempurl, "");

                }
            }
            ATRewardedVideo.Instance.showAd(MySentManager.GetInstance().GetRewardId());

        }
        else
        {

            // Both not-ready paths call cbFail right away, even when a new load was just started,
            // so the caller has to try again later rather than wait.
            if (IsLoading())
            {
                GameCtrl.GetInstance().OpenToastUI("视频正在加载中","");
                if (cbFail != null)
                {
                    cbFail();
                }
            }
            else
            {
                GameCtrl.GetInstance().OpenToastUI("加载视频中", "");
                loadRewardAd();
                if (cbFail != null)
                {
                    cbFail();
                }
            }
        }
    }

    /// <summary>
    /// Load results go to AdController.GetInstance().rewardAd rather than to a reference held by
    /// this listener.
    /// </summary>
    private class ATCallbackListener : ATRewardedVideoListener
    {
        public void onRewardedVideoAdLoaded(string placementId)
        {
            Debug.Log("Developer onRewardedVideoAdLoaded------");
            AdController.GetInstance().rewardAd.setLoadSuccess(true);
            MySentManager.GetInstance().reportAppLog("report_rewardad_loaded", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
        }

        /// <summary>
        /// A load failure marks the load unsuccessful and reports it under the uncomplete event
        /// names, plus a new- or old-user variant.
        /// </summary>
        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            AdController.GetInstance().rewardAd.setLoadSuccess(false);
            MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");

            if (Constant.IsNewUser())
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete_new_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_uncomplete_old_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
        }

        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_show", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");

            if (Constant.IsNewUser())
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_show_new_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_show_old_user", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }

            // Stores the network placement id of the ad now playing in ADManager.
            ADManager.GetInstance().SetSoltId(callbackInfo.network_placement_id);

            // Ad event type 1 is used for both view and click of rewarded video.
            RequestUtils.JsonAdEvent("ad/adevent", 1, "view", callbackInfo);

            MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.REWARD_VIDEO.ToString());

            MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.REWARD_VIDEO.ToString(), callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price);
        }

        /// <summary>
        /// Completion uses the fixed "topon" label, unlike show and click, which derive the
        /// platform from network_firm_id.
        /// </summary>
        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_complete", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");

            if (Constant.IsNewUser())
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_complete_new_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
            else
            {
                MySentManager.GetInstance().reportAppLog("report_rewardad_complete_old_user", "topon", "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            }
        }

        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }

        /// <summary>
        /// Closing only logs; the reward signal comes solely from onReward, whatever isReward is.
        /// </summary>
        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);
        }

        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
            MySentManager.GetInstance().reportAppLog("report_rewardad_click", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString(), "rewardecpm", ADManager.GetInstance().adSlot.reward_slot_id, "RewardAd");
            RequestUtils.JsonAdEvent("ad/adevent", 1, "click", callbackInfo);
            MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.REWARD_VIDEO.ToString());
        }

        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer onReward------");
            JSONObject json = new JSONObject();

            // ad_platform is always "topon"; sub_ad_platform is the network derived from
            // network_firm_id, and adsource_price is cast to float for the ecpm field.
            json.AddField("ad_platform", "topon");
            json.AddField("sub_ad_platform", AdController.GetInstance().GetAdPlatfrom(callbackInfo.network_firm_id).ToString());
            json.AddField("ecpm", (float)callbackInfo.adsource_price);
            json.AddField("is_complete", true);

            json.AddField("adType", EnumClass.AdType.REWARD_VIDEO.ToString());

            Debug.Log(json);

            EventBus.GetInstance().Emit("--ad-close--", json);
        }
    }

}
