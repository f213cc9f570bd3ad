/*
 * Loads and shows a TopOn (AnyThink) native ad on the flow placement and reports its lifecycle.
 * LoadFlowAd registers one ATNativeCallbackListener with the SDK on first use, then requests an ad
 * unless one is already ready. ShowFlowAd renders a ready ad into a view laid out in screen pixels
 * and then asks for the next one; when nothing is ready it only loads. The listener turns SDK
 * callbacks into app log reports, ad event requests and EventBus messages.
 */
using UnityEngine;
using AnyThinkAds.Api;
using System.Collections.Generic;
using System;

public class FlowAd : AdLoaderBase, IPlatfromFeed
{

    /// <summary>
    /// Created in LoadFlowAd on first use, so only one listener is registered with the SDK.
    /// </summary>
    private ATNativeCallbackListener callbackListener;

    //是否加载好了
    public bool AdvPlaIsRead()
    {

        return ATNativeAd.Instance.hasAdReady(MySentManager.GetInstance().GetFlowId());
    }

    //销毁
    public void DestroyFlowAd()
    {
        Debug.Log("Developer cleanView native....");
        ATNativeAd.Instance.cleanAdView(MySentManager.GetInstance().GetFlowId(), anyThinkNativeAdView);//仅调用cleanAdView为移除显示View，不代表销毁缓存。可以重复show出来
    }

    public EnumClass.AdPlatfrom GetAdPlatfrom()
    {
        return EnumClass.AdPlatfrom.topon;
    }

    //加载广告
    public void LoadFlowAd()
    {
        if (AdvPlaIsRead())
        {
            return;
        }

        Debug.Log("AD111加载信息流");
        if (callbackListener == null)
        {
            callbackListener = new ATNativeCallbackListener();
            ATNativeAd.Instance.setListener(callbackListener);
        }
        Dictionary<string, object> info = new Dictionary<string, object>();
        // The requested size is full screen width by 140, sent together with the "AdaptiveHeight"
        // flag.
        ATSize atSize = new ATSize(Screen.width, 140);
        info.Add("AdaptiveHeight", "1");


        info.Add(ATNativeAdLoadingExtra.kATNativeAdLoadingExtraNativeAdSizeStruct, atSize);
        ATNativeAd.Instance.loadNativeAd(MySentManager.GetInstance().GetFlowId(), info);

        //sent Topon 信息流 请求
        MySentManager.GetInstance().reportAppLog("report_flowad_request", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
    }

    /// <summary>
    /// Holds the last view built by ShowFlowAd. DestroyFlowAd passes it to cleanAdView, and it
    /// stays null until an ad has been shown.
    /// </summary>
    private ATNativeAdView anyThinkNativeAdView;


    //显示广告
    public void ShowFlowAd(int posVirtical = 0)
    {
        if (AdvPlaIsRead())
        {
            Debug.Log("信息流的 位置  是  :" + posVirtical);
            Debug.Log("Developer show native....");
            ATNativeConfig atNativeConfig = new ATNativeConfig();
            //背景颜色
            String backgroudColor = "#ffffff";
            String textColor = "#000000";


            int parentX = Screen.width;
            int parentY = Screen.height;

            int viewWidth = Screen.width;
            int viewHeight = 0;
            int textSize = 20;
            int viewX = parentX - viewWidth;

            int x = 0;
            int y = 0;

            // Both branches use 38% of screen height, and a nonzero posVirtical lifts the ad by
            // that many pixels minus 20. Example with height 2000: viewHeight is 760, and y is
            // 1240 for 0 and 1060 for 200.
            if (posVirtical != 0)
            {
                viewHeight = (int)(Screen.height * 0.38f);
                y = parentY - viewHeight - posVirtical + 20;
            }
            else
            {
                viewHeight = (int)(Screen.height * 0.38f);
                y = parentY - viewHeight;

            }

            // viewX is always 0 here, because viewWidth equals the screen width.
            atNativeConfig.parentProperty = new ATNativeItemProperty(viewX, y, viewWidth, viewHeight, backgroudColor, textColor, textSize);

            // Child positions from here on are relative to the ad view. The ad logo takes a tenth
            // of its width and height at the top left.
            x = 0;
            y = 0;
            int iconWidth = Screen.width / 10;
            int iconHeight = viewHeight / 10;
            textSize = 20;
            atNativeConfig.adLogoProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, backgroudColor, textColor, textSize);

            x = 0;
            // The call-to-action button fills the bottom quarter across the full width. With
            // viewHeight 760 it starts at y 570 and is 190 high.
            y = (int)(viewHeight / 1.3333334f);
            iconWidth = viewWidth;
            iconHeight = (int)(viewHeight / 4.0f);
            textSize = 20;
            atNativeConfig.ctaButtonProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, "#ff21bcab", "#ffffff", textSize);

            // Description and main image share a right column starting a fifth of the width in;
            // with width 1080 that is x 216 and 840 wide. The description sits from the middle
            // down and the main image from the top.
            x = (int)(viewWidth / 5f);
            y = (int)(viewHeight / 2f);
            iconWidth = (int)(viewWidth / 1.2857143f);
            iconHeight = (int)(viewHeight / 4.285714f);
            textSize = 15;
            atNativeConfig.descProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, backgroudColor, "#777777", textSize);

            x = (int)(viewWidth / 5f);
            y = 0;
            iconWidth = (int)(viewWidth / 1.2857143f);
            iconHeight = (int)(viewHeight / 2.0689654f);
            textSize = 20;
            atNativeConfig.mainImageProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, backgroudColor, textColor, textSize);

            // App icon and title stack in the left fifth, starting at a sixth and a third of the
            // view height.
            x = 0;
            y = (int)(viewHeight / 6f);
            iconWidth = (int)(viewWidth / 5f);
            iconHeight = (int)(viewHeight / 4.0f);
            textSize = 20;
            atNativeConfig.appIconProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, backgroudColor, textColor, textSize);

            x = 0;
            y = (int)(viewHeight / 3f);
            iconWidth = (int)(viewWidth / 5f);
            iconHeight = (int)(viewHeight / 4.0f);
            textSize = 17;
            atNativeConfig.titleProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, backgroudColor, textColor, textSize);

            // A 75-pixel dislike button sits at the top right on a fully transparent background.
            // textSize still holds 17 from the title.
            x = Screen.width - 75;
            y = 0;
            iconWidth = 75;
            iconHeight = 75;

            atNativeConfig.dislikeButtonProperty = new ATNativeItemProperty(x, y, iconWidth, iconHeight, "#00000000", textColor, textSize, true);

            anyThinkNativeAdView = new ATNativeAdView(atNativeConfig);
            Dictionary<string, string> localInfo = new Dictionary<string, string>();
            localInfo.Add("AdaptiveHeight", "1");
            localInfo.Add("Position", "Bottom");

            Debug.Log("Developer renderAdToScene--->");
            ATNativeAd.Instance.renderAdToScene(MySentManager.GetInstance().GetFlowId(), anyThinkNativeAdView);
            // Requests the next ad right after rendering. LoadFlowAd returns at once if the SDK
            // still reports an ad ready.
            LoadFlowAd();
        }
        else
        {
            LoadFlowAd();
        }
    }
}

/// <summary>
/// Receives native ad callbacks for the flow placement. Only load, impression and click do more
/// than log.
/// </summary>
internal class ATNativeCallbackListener : ATNativeAdListener
{
    public void onAdLoaded(string placementId)
    {
        Debug.Log("Topon--------信息流加载成功------:" + placementId);
        MySentManager.GetInstance().reportAppLog("report_flowad_load", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");

    }

    public void onAdLoadFail(string placementId, string code, string message)
    {
        Debug.Log("Topon--------信息流加载失败------:" + placementId + "--code:" + code + "--msg:" + message);
    }

    public void onAdImpressed(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流展示成功------:" + placementId);
        // A fresh trace id is stored on every impression.
        ADManager.GetInstance().SetFlowTraceUUID(Constant.GetTransId());

        // Network firm id 28 alone triggers the extra "--kwad-flow--" event.
        if (callbackInfo.network_firm_id == 28)
        {
            EventBus.GetInstance().Emit("--kwad-flow--", null);
        }
        MySentManager.GetInstance().reportAppLog("report_flowad_show", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");
        JSONObject json = new JSONObject();
        json.AddField("adType", EnumClass.AdType.NATIVE.ToString());
        // The NATIVE "--ad-close--" event is sent on impression; onAdCloseButtonClicked below only
        // logs.
        EventBus.GetInstance().Emit("--ad-close--", json);

        // Native ads use event code 6 for both view and click reports.
        RequestUtils.JsonAdEvent("ad/adevent", 6, "view", callbackInfo);

        MySentManager.GetInstance().SNCCShow(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.NATIVE.ToString());
        MySentManager.GetInstance().SNCCTopOnShow(callbackInfo.network_firm_id, EnumClass.AdType.NATIVE.ToString(), callbackInfo.adunit_id, callbackInfo.network_placement_id, callbackInfo.adsource_price);
    }

    public void onAdClicked(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流被点击------:" + placementId);

        MySentManager.GetInstance().reportAppLog("report_flowad_click", "topon", "flow", ADManager.GetInstance().adSlot.flow_slot_id, "FlowAd");

        RequestUtils.JsonAdEvent("ad/adevent", 6, "click", callbackInfo);
        MySentManager.GetInstance().SNCCClick(callbackInfo.network_placement_id, callbackInfo.network_firm_id, EnumClass.AdType.NATIVE.ToString());
    }

    public void onAdVideoStart(string placementId)
    {
        Debug.Log("Topon--------信息流开始播放------:" + placementId);
    }

    public void onAdVideoEnd(string placementId)
    {
        Debug.Log("Topon--------信息流播放结束------:" + placementId);
    }

    public void onAdVideoProgress(string placementId, int progress)
    {
        Debug.Log("Developer onAdVideoProgress------:" + placementId);
    }

    public void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo)
    {
        Debug.Log("Topon--------信息流关闭按钮被点击------:" + placementId);
    }
}
