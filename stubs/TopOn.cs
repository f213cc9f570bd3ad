// Stand-in for the TopOn (AnyThink) ad SDK (not part of this project): no ads are fetched or drawn.
// A load makes the placement ready and answers on a later frame; a show calls the listener in the
// SDK's order on a later frame and uses the ad up. The callback info comes from ATStandIn's settings.
// The namespaces at the end only exist because the game imports them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnyThinkAds.Api
{
    public static class ATStandIn
    {
        public static int NetworkFirmId = 15;
        public static double AdsourcePrice = 120;
        public static string NetworkPlacementId = "np_1", AdunitId = "unit_1", SubChannel = "", SegmentId = "0";
        /// <summary>When set, every load fails.</summary>
        public static bool FailLoads;
        /// <summary>What the SDK did, as "load|show|clean kind placement".</summary>
        public static readonly List<string> Log = new List<string>();

        internal static string InfoJson()
        {
            JSONObject info = new JSONObject();
            info.AddField("network_firm_id", NetworkFirmId);
            info.AddField("adsource_price", (float)AdsourcePrice);
            info.AddField("network_placement_id", NetworkPlacementId);
            info.AddField("adunit_id", AdunitId);
            info.AddField("sub_channel", SubChannel);
            info.AddField("segment_id", SegmentId);
            return info.ToString();
        }

        internal static ATCallbackInfo Info() { return new ATCallbackInfo(new JSONObject(InfoJson())); }

        internal static void Note(string line)
        {
            Log.Add(line);
            Console.WriteLine("[ads] " + line);
        }
    }

    public class ATCallbackInfo
    {
        public int network_firm_id;
        public double adsource_price;
        public string network_placement_id, adunit_id, sub_channel, segment_id;

        public ATCallbackInfo(JSONObject json)
        {
            network_firm_id = json["network_firm_id"].ToInt();
            adsource_price = json["adsource_price"].f;
            network_placement_id = json["network_placement_id"].str;
            adunit_id = json["adunit_id"].str;
            sub_channel = json["sub_channel"].str;
            segment_id = json["segment_id"].str;
        }
    }

    /// <summary>Placement state shared by the ad kinds of the stand-in.</summary>
    public class ATAdPlacements
    {
        readonly string kind;
        readonly HashSet<string> ready = new HashSet<string>(), loading = new HashSet<string>();

        internal ATAdPlacements(string kind) { this.kind = kind; }

        internal void Load(string id, Action loaded, Action<string, string, string> failed)
        {
            loading.Add(id);
            ATStandIn.Note("load " + kind + " " + id);
            Host.Post(() =>
            {
                loading.Remove(id);
                if (ATStandIn.FailLoads)
                {
                    failed?.Invoke(id, "-1", "no fill");
                    return;
                }
                ready.Add(id);
                loaded?.Invoke();
            });
        }

        internal bool IsReady(string id) { return ready.Contains(id); }

        internal void Show(string id, Action<ATCallbackInfo> play)
        {
            if (!ready.Remove(id)) return;
            ATStandIn.Note("show " + kind + " " + id);
            ATCallbackInfo info = ATStandIn.Info();
            Host.Post(() => play(info));
        }

        public string checkAdStatus(string id)
        {
            return "{\"isLoading\":" + (loading.Contains(id) ? "true" : "false") + (ready.Contains(id) ? ",\"adInfo\":" + ATStandIn.InfoJson() : "") + "}";
        }
    }

    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public static class ATSDKAPI
    {
        public static void initSDK(string appId, string appKey, ATSDKInitListener listener)
        {
            // This always reports success on a later frame and ignores the app id and key; the SDK
            // can call initFail instead.
            Host.Post(() => listener?.initSuccess());
        }

        public static void setChannel(string channel) { ATStandIn.Note("channel " + channel); }
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATRewardedVideo : ATAdPlacements
    {
        static ATRewardedVideo instance;
        ATRewardedVideoListener listener;

        ATRewardedVideo() : base("reward") { }

        public static ATRewardedVideo Instance { get { return instance ?? (instance = new ATRewardedVideo()); } }

        public void setListener(ATRewardedVideoListener listener) { this.listener = listener; }

        public void loadVideoAd(string placementId, Dictionary<string, string> extra)
        {
            Load(placementId, () => listener?.onRewardedVideoAdLoaded(placementId), (id, code, msg) => listener?.onRewardedVideoAdLoadFail(id, code, msg));
        }

        public bool hasAdReady(string placementId) { return IsReady(placementId); }

        public void showAd(string placementId)
        {
            Show(placementId, info =>
            {
                listener?.onRewardedVideoAdPlayStart(placementId, info);
                listener?.onReward(placementId, info);
                listener?.onRewardedVideoAdPlayEnd(placementId, info);
                listener?.onRewardedVideoAdPlayClosed(placementId, true, info);
            });
        }
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToShow(string placementId);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
    }

    public class ATInterstitialAd : ATAdPlacements
    {
        static ATInterstitialAd instance;
        ATInterstitialAdListener listener;

        ATInterstitialAd() : base("interstitial") { }

        public static ATInterstitialAd Instance { get { return instance ?? (instance = new ATInterstitialAd()); } }

        /// <summary>One listener serves every interstitial placement; a second call replaces the first.</summary>
        public void setListener(ATInterstitialAdListener listener) { this.listener = listener; }

        public void loadInterstitialAd(string placementId, Dictionary<string, object> extra)
        {
            Load(placementId, () => listener?.onInterstitialAdLoad(placementId), (id, code, msg) => listener?.onInterstitialAdLoadFail(id, code, msg));
        }

        public bool hasInterstitialAdReady(string placementId) { return IsReady(placementId); }

        public void showInterstitialAd(string placementId)
        {
            Show(placementId, info =>
            {
                listener?.onInterstitialAdShow(placementId, info);
                listener?.onInterstitialAdClose(placementId, info);
            });
        }
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpressed(string placementId, ATCallbackInfo callbackInfo);
        void onAdClicked(string placementId, ATCallbackInfo callbackInfo);
        void onAdVideoStart(string placementId);
        void onAdVideoEnd(string placementId);
        void onAdVideoProgress(string placementId, int progress);
        void onAdCloseButtonClicked(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATNativeAd : ATAdPlacements
    {
        static ATNativeAd instance;
        ATNativeAdListener listener;

        ATNativeAd() : base("native") { }

        public static ATNativeAd Instance { get { return instance ?? (instance = new ATNativeAd()); } }

        public void setListener(ATNativeAdListener listener) { this.listener = listener; }

        public void loadNativeAd(string placementId, Dictionary<string, object> extra)
        {
            Load(placementId, () => listener?.onAdLoaded(placementId), (id, code, msg) => listener?.onAdLoadFail(id, code, msg));
        }

        public bool hasAdReady(string placementId) { return IsReady(placementId); }

        /// <summary>
        /// Nothing is drawn into the view here; only the impression callback runs, whereas the SDK
        /// renders the ad into it.
        /// </summary>
        public void renderAdToScene(string placementId, ATNativeAdView view) { Show(placementId, info => listener?.onAdImpressed(placementId, info)); }

        public void cleanAdView(string placementId, ATNativeAdView view) { ATStandIn.Note("clean native " + placementId); }
    }

    public class ATBannerAd : ATAdPlacements
    {
        static ATBannerAd instance;

        ATBannerAd() : base("banner") { }

        public static ATBannerAd Instance { get { return instance ?? (instance = new ATBannerAd()); } }

        public void loadBannerAd(string placementId, Dictionary<string, object> extra) { Load(placementId, null, null); }

        /// <summary>
        /// Nothing is displayed here; the SDK shows the banner on screen.
        /// </summary>
        public void showBannerAd(string placementId) { Show(placementId, info => { }); }

        public void cleanBannerAd(string placementId) { ATStandIn.Note("clean banner " + placementId); }
    }

    public class ATSize
    {
        public int width, height;
        public ATSize(int width, int height) { this.width = width; this.height = height; }
    }

    public static class ATNativeAdLoadingExtra
    {
        public static readonly string kATNativeAdLoadingExtraNativeAdSizeStruct = "native_ad_size";
    }

    public class ATNativeItemProperty
    {
        /// <summary>
        /// The layout arguments are discarded here, whereas the SDK uses them to place the parts of
        /// a native ad.
        /// </summary>
        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize, bool isCustomClick = false) { }
    }

    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty, adLogoProperty, ctaButtonProperty, descProperty, mainImageProperty, appIconProperty, titleProperty, dislikeButtonProperty;
    }

    public class ATNativeAdView
    {
        public ATNativeAdView(ATNativeConfig config) { }
    }
}

namespace AnyThinkAds.ThirdParty.MiniJSON { internal class Empty { } }
namespace UnionUtils { internal class Empty { } }
namespace DG.Tweening { internal class Empty { } }
