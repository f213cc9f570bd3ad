/*
 * Shows and hides the screens that SceneBuilder wired into its fields by toggling their
 * GameObjects. When a screen takes arguments, it is activated first and then handed them through
 * its own init method. Toasts are new copies of a prefab placed under Canvas, one per call. The
 * class also wraps interstitial ads: when one is ready it shows it, and it runs a callback either
 * when the ad closes or right away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens and closes the screens and passes their arguments on. Lives beside GameManager.
/// </summary>
public class GameCtrl : MonoBehaviour
{
    public static GameCtrl instance;

    public GameObject loadingUI;
    public Slider loadingSlider;
    public Text versionText;
    public GameObject wXLoadingUI;
    public GameObject mainUI;
    public GameObject passUI;
    public GameObject redPacketUI;
    public GameObject receiveCompleteUI;
    public GameObject luckyTurntableUI;
    public GameObject withdrawUI;
    public GameObject accelerateTipsUI;
    public GameObject privacyPolicyUI;
    public GameObject userAgreementUI;
    public GameObject versionUpdateUI;
    public GameObject toastPrefab;

    public static GameCtrl GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// The instance is set only here, not in Awake, so GetInstance returns null until something
    /// calls Init.
    /// </summary>
    public void Init()
    {
        instance = this;
    }

    public void GetLoadingVersionText()
    {
        // For example, version "1.2.0" shows as "v1.2.0".
        versionText.text = "v" + GameManager.GetInstance().GetGameData().data.version;
    }

    public void SetLoadingProgress(float value)
    {
        loadingSlider.value = value;
    }

    public float GetLoadingProgress()
    {
        return loadingSlider.value;
    }

    public void CloseLoadingUI()
    {
        loadingUI.SetActive(false);
    }

    /// <summary>
    /// 打开微信登录界面并请求登录
    /// </summary>
    public void OpenWXLoadingUI()
    {
        wXLoadingUI.SetActive(true);
        MySentManager.GetInstance().LoginWX();
    }

    public void CloseWXLoadingUI()
    {
        wXLoadingUI.SetActive(false);
    }

    public void OpenPassUI(int index)
    {
        passUI.SetActive(true);
        // The screen is activated first and then initialised, the same order as OpenReceiveUI.
        passUI.GetComponent<PassUI>().Init(index);
    }

    public void ClosePassUI()
    {
        passUI.SetActive(false);
    }

    public void OpenRedPacketUI(int index, Action action)
    {
        redPacketUI.SetActive(true);
        redPacketUI.GetComponent<RedPacketUI>().InitData(index, action);
    }

    public void CloseRedPacketUI()
    {
        redPacketUI.SetActive(false);
    }

    /// <summary>
    /// Init runs after activation, because it may close the dialog again.
    /// </summary>
    public void OpenReceiveUI(string jo, string fake, bool isVideo, Action<string> action, bool isSpecial)
    {
        receiveCompleteUI.SetActive(true);
        receiveCompleteUI.GetComponent<ReceiveCompleteUI>().Init(jo, fake, isVideo, action, isSpecial);
    }

    public void CloseReceiveUI()
    {
        receiveCompleteUI.SetActive(false);
    }

    public void OpenToastUI(string msg, string title = "")
    {
        // Canvas is found by name on each call. Every call adds another toast, so several can be
        // on screen at once.
        GameObject toast = Instantiate(toastPrefab, GameObject.Find("Canvas").transform);
        toast.GetComponent<ToastUI>().Init(msg, title);
    }

    public void CloseToastUI(GameObject toast)
    {
        Destroy(toast);
    }

    public void CloseWithdrawUI()
    {
        withdrawUI.SetActive(false);
    }

    public void CloseLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(false);
    }

    public void ClosePrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(false);
    }

    public void CloseUserAgreementUI()
    {
        userAgreementUI.SetActive(false);
    }

    public void OpenVersionUpdateUI()
    {
        versionUpdateUI.SetActive(true);
    }

    public void CheckShowInterAd()
    {
        // Asks for an interstitial with an empty position.
        MySentManager.GetInstance().ShowInsterAd("");
    }

    /// <summary>
    /// Shows a ready interstitial and runs action when it closes; without one, runs action now.
    /// </summary>
    public void CheckShowInsterAD(string pos, Action action)
    {
        // With no interstitial ready, the action runs at once instead of waiting for a close.
        if (!MySentManager.GetInstance().isReadyToShow(EnumClass.AdType.INTERSTITIAL))
        {
            action?.Invoke();
            return;
        }
        // The close callback is registered before the ad is shown, so the action can run when it
        // closes.
        MySentManager.GetInstance().AfterInterstitialClose(EnumClass.AdType.INTERSTITIAL, action);
        MySentManager.GetInstance().ShowInsterAd(pos);
    }
}
