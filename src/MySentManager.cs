/*
 * Wraps calls into the Android activity from CoerceUpdate.GetActivity and routes ad display
 * through AdController's rewarded, interstitial, full-screen and flow placements. The ad-close
 * flows listen for the "--ad-close--" event, whose payload is a JSONObject with adType,
 * is_complete and, for rewarded videos, ecpm. Each such listener removes itself only after a
 * completed close of its own ad type.
 */
using System;
using UnityEngine;

/// <summary>
/// Bridge to the device (through the activity) and the facade the screens use for ads. Lives on the
/// scene object "MySentManager", so the device's answers reach it by name.
/// </summary>
public class MySentManager : MonoBehaviour
{
    private static MySentManager instance;

    public static MySentManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// instance is set only here, not in Awake, so GetInstance returns null until Init has been
    /// called.
    /// </summary>
    public void Init()
    {
        instance = this;
    }

    public bool IsDebug()
    {
        return CoerceUpdate.GetActivity().Call<bool>("isDebug");
    }

    /// <summary>
    /// 渠道配置：is_setting, is_approve
    /// </summary>
    public JSONObject GetConfig()
    {
        return new JSONObject(CoerceUpdate.GetActivity().Call<string>("getConfig"));
    }

    /// <summary>
    /// 微信登录，结果由设备发到 OnWXLogin
    /// </summary>
    public void LoginWX()
    {
        CoerceUpdate.GetActivity().Call("loginWX");
    }

    public void OnWXLogin(string json)
    {
        EventBus.GetInstance().Emit(EventDef.WX_LOGIN_SUCCESS, new JSONObject(json));
    }

    public bool IsLogin()
    {
        // Reads a value stored through SharedPreUtils rather than calling the activity; only 1
        // counts as logged in, and an unset key reads as 0.
        return SharedPreUtils.GetInstance().getInt("isbindwx", 0) == 1;
    }

    /// <summary>
    /// Unlike the other device calls, this one runs on the activity passed in rather than on
    /// CoerceUpdate.GetActivity.
    /// </summary>
    public void InstallApk(AndroidJavaObject activity, string path)
    {
        activity.Call("installApk", path);
    }

    public void reportAppLog(string eventName, string platform, string adKind, string slotId, string source)
    {
        CoerceUpdate.GetActivity().Call("reportAppLog", eventName, platform, adKind, slotId, source);
    }

    public void SNCCRegister()
    {
        CoerceUpdate.GetActivity().Call("snccRegister");
    }

    public void SNCCLogin()
    {
        CoerceUpdate.GetActivity().Call("snccLogin");
    }

    public void SNCCSetUserId(string userId)
    {
        CoerceUpdate.GetActivity().Call("snccSetUserId", userId);
    }

    public void SNCCShow(string placementId, int firmId, string adType)
    {
        CoerceUpdate.GetActivity().Call("snccShow", placementId, firmId, adType);
    }

    public void SNCCClick(string placementId, int firmId, string adType)
    {
        CoerceUpdate.GetActivity().Call("snccClick", placementId, firmId, adType);
    }

    public void SNCCTopOnShow(int firmId, string adType, string adunitId, string placementId, double price)
    {
        CoerceUpdate.GetActivity().Call("snccTopOnShow", firmId, adType, adunitId, placementId, price);
    }

    public string GetRewardId()
    {
        // The slot ids come from ADManager's adSlot, not from reward_id and the similar fields of
        // GameData.Config.
        return ADManager.GetInstance().adSlot.reward_slot_id;
    }

    public string GetInterId()
    {
        return ADManager.GetInstance().adSlot.inter_slot_id;
    }

    public string GetFullVideoId()
    {
        return ADManager.GetInstance().adSlot.full_slot_id;
    }

    public string GetFlowId()
    {
        return ADManager.GetInstance().adSlot.flow_slot_id;
    }

    public bool isReadyToShow(EnumClass.AdType type)
    {
        AdController ad = AdController.GetInstance();
        // Any type not named in the three cases falls through to the flow ad's readiness.
        switch (type)
        {
            case EnumClass.AdType.REWARD_VIDEO:
                return ad.rewardAd.AdvPlaIsRead();
            case EnumClass.AdType.INTERSTITIAL:
                return ad.interAd.AdvPlaIsRead();
            case EnumClass.AdType.FULL_SCREEN_VIDEO:
                return ad.fullScreenAd.AdvPlaIsRead();
            default:
                return ad.flowAd.AdvPlaIsRead();
        }
    }

    public void ShowFlowAd(int pos)
    {
        AdController.GetInstance().flowAd.ShowFlowAd(pos);
        // The close button is shown for the same pos; HideFlowAd destroys the flow ad and hides
        // that button again.
        GameManager.GetInstance().ShowFlowCloseBtn(pos);
    }

    public void HideFlowAd(string pos)
    {
        AdController.GetInstance().flowAd.DestroyFlowAd();
        GameManager.GetInstance().HideFlowCloseBtn();
    }

    public void ShowInsterAd(string pos)
    {
        AdController.GetInstance().interAd.ShowInterAd();
    }

    /// <summary>
    /// Runs callback when the full-screen video closes, or at once when none is ready.
    /// </summary>
    public void ShowFullVideoAd(object pos, Action callback)
    {
        FullScreenAd ad = AdController.GetInstance().fullScreenAd;
        // With no video ready, a load is started and callback runs at once, so the caller goes on
        // without waiting for an ad.
        if (!ad.AdvPlaIsRead())
        {
            ad.LoadFullScreenAd();
            callback?.Invoke();
            return;
        }
        // The listener is registered before the show call, so it is already in place when the
        // close event is emitted.
        AfterInterstitialClose(EnumClass.AdType.FULL_SCREEN_VIDEO, callback);
        ad.ShowFullScreenAd();
    }

    /// <summary>
    /// Runs callback once the interstitial of the given kind has closed.
    /// </summary>
    public void AfterInterstitialClose(EnumClass.AdType adType, Action callback)
    {
        Action<object> onClose = null;
        // onClose is declared before it is assigned so the lambda can refer to itself and remove
        // exactly this delegate.
        onClose = (object p) =>
        {
            JSONObject json = (JSONObject)p;
            // is_complete is checked through its text, so only a JSON true passes; a close of
            // another ad type, or an incomplete one, leaves the listener waiting for the next
            // event.
            if (json["adType"].str == adType.ToString() && json["is_complete"].ToString() == "true")
            {
                EventBus.GetInstance().RemoveListener("--ad-close--", onClose);
                callback?.Invoke();
            }
        };
        EventBus.GetInstance().AddListener("--ad-close--", onClose);
    }

    /// <summary>
    /// Plays a rewarded video; once it has rewarded, req goes to the server with the ecpm and the
    /// answer (reward, fake_packet) goes to success. A video that can't play calls fail.
    /// </summary>
    public void ADVideo(JSONObject req, Action<JSONObject> success, Action fail)
    {
        RewardAd ad = AdController.GetInstance().rewardAd;
        // The close listener is attached only when a video is ready, but showRewardAd runs either
        // way, with fail passed on.
        if (ad.AdvPlaIsRead())
        {
            Action<object> onClose = null;
            onClose = (object p) =>
            {
                JSONObject json = (JSONObject)p;
                if (json["adType"].str == EnumClass.AdType.REWARD_VIDEO.ToString() && json["is_complete"].ToString() == "true")
                {
                    EventBus.GetInstance().RemoveListener("--ad-close--", onClose);
                    // The ecpm from the close event is added to the caller's own req object before
                    // it is posted.
                    req.AddField("ecpm", json["ecpm"].f);
                    RequestUtils.AdVideo("ad/video", req, success, (int code, string error) =>
                    {
                        // A server or network error shows its message as a toast before fail runs.
                        GameCtrl.GetInstance().OpenToastUI(error);
                        fail?.Invoke();
                    });
                    ad.loadRewardAd();
                }
            };
            EventBus.GetInstance().AddListener("--ad-close--", onClose);
        }
        ad.showRewardAd(null, fail);
    }
}
