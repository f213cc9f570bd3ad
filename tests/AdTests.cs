/*
 * Launches the game against the test server and drives ads through MySentManager and GameManager,
 * then checks the outcome in ATStandIn.Log, AndroidDevice.Calls, the server's requests and the
 * toasts on screen.
 */
using System.Linq;
using AnyThinkAds.Api;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void AdsShowThroughTheSdkAndReportToTheDeviceAndServer()
    {
        Launch();
        Game.ShowInterAdByShowMainCount();
        Game.ShowInterAdByShowMainCount();
        Game.ShowInterAdByShowMainCount();
        // Three main-screen counts must give exactly one entry equal to this text in the log.
        Assert.Single(ATStandIn.Log, "show interstitial b_inter");
        bool closed = false;
        MySentManager.GetInstance().ShowFullVideoAd(null, () => closed = true);
        // The close callback has not run when ShowFullVideoAd returns; it comes only after frames
        // are stepped.
        Assert.False(closed);
        Until(() => closed);
        Assert.Contains("show interstitial b_full", ATStandIn.Log);
        Assert.Single(AndroidDevice.Calls, c => c.StartsWith("reportAppLog full_report_rewardad_show csj"));
        Assert.Contains(AndroidDevice.Calls, c => c.StartsWith("reportAppLog report_interstitial_show csj"));
        // The server must see ad/adevent twice within Until's ten-second limit.
        Until(() => server.Requests.Count(r => r == "ad/adevent") == 2);
    }

    [Fact]
    public void KwadFlowAdHidesItsCloseButtonForTwoSeconds()
    {
        Launch();
        // Changes ATStandIn's firm id from GameTest's default of 15 to 28, the case in which the
        // close button is hidden.
        ATStandIn.NetworkFirmId = 28;
        MySentManager.GetInstance().ShowFlowAd(0);
        GameObject close = Game.flowCloseBtn.gameObject;
        Assert.True(close.activeSelf);
        Until(() => !close.activeSelf);
        // The button first hides; after 2.1 s of game time, past the two seconds, Click waits
        // until it is shown again and then presses it.
        Wait(2.1f);
        Click(Game.flowCloseBtn);
        Assert.False(close.activeSelf);
        Assert.Contains("clean native b_flow", ATStandIn.Log);
    }

    [Fact]
    public void VideoThatIsNotReadyToastsAndFails()
    {
        // Set before Launch, so no load ever succeeds and no video is ready.
        ATStandIn.FailLoads = true;
        Launch();
        bool failed = false;
        MySentManager.GetInstance().ADVideo(new JSONObject(), res => { }, () => failed = true);
        // The failure callback has run by the time ADVideo returns, with no frames stepped.
        Assert.True(failed);
        Assert.Contains("加载视频中", Toasts());
        Assert.DoesNotContain("ad/video", server.Requests);
    }
}
