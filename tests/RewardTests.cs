/*
 * Covers the reward dialogs: the timed red packet, giving it up, packet type 6 claimed through the
 * server, the receive dialog's confirm rules and the lucky wheel. Tests open screens through Ctrl,
 * press buttons with Click and move game time forward with Wait. They then check dialog texts, the
 * Data balances, the server record and the ad log kept by ATStandIn.
 */
using System.Linq;
using AnyThinkAds.Api;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
    [Fact]
    public void WindfallRedPacketWaitsForPopUpsThenPaysThroughAVideo()
    {
        Launch();
        Ctrl.OpenPassUI(1);
        // While the pass dialog is open, 61 seconds go by without the red packet appearing. Only
        // after the dialog closes do another 61 seconds bring the packet up.
        Wait(61);
        Assert.False(Ctrl.redPacketUI.activeSelf);
        Ctrl.ClosePassUI();
        Wait(61);
        RedPacketUI red = Screen<RedPacketUI>();
        // The title sprite follows the packet type: title2 here matches type 2 in the next test,
        // and title5 matches type 5 in RoundTests.
        Assert.Equal("title2", red.titleImg.sprite.name);
        Click(red.getBtn);
        Until(() => Ctrl.receiveCompleteUI.activeSelf);
        Assert.False(red.gameObject.activeSelf);
        // The packet closes before the receive dialog shows. The dialog gives gold 12 and red 24,
        // each with an "x " prefix.
        Assert.Equal("x 12", Screen<ReceiveCompleteUI>().goldBullionText.text);
        Assert.Equal("x 24", Screen<ReceiveCompleteUI>().textReceiveNum.text);
    }

    [Fact]
    public void GivingUpTheRedPacketClosesItAndRestartsTheTimer()
    {
        Launch();
        // The timer is cancelled first so that the later IsInvoking check shows that giving up
        // restarts it, and not that the launch did.
        Game.CancelInvoke("ShowRedPacket");
        Ctrl.OpenRedPacketUI(2, null);
        RedPacketUI red = Screen<RedPacketUI>();
        Click(red.giveupBtn);
        Assert.False(red.gameObject.activeSelf);
        Assert.True(Game.IsInvoking("ShowRedPacket"));
    }

    [Fact]
    public void RedPacketSixClaimsFromTheServerDirectly()
    {
        Launch();
        Ctrl.OpenRedPacketUI(6, null);
        Click(Screen<RedPacketUI>().getBtn);
        Until(() => Ctrl.receiveCompleteUI.activeSelf);
        Assert.Equal("x 12", Screen<ReceiveCompleteUI>().goldBullionText.text);
        // Type 6 pays through the server: 24 lands in remain_fake_packet and user/init is
        // requested.
        Assert.Equal(24, (int)server.Player(Token)["remain_fake_packet"]);
        Assert.Contains("user/init", server.Requests);
    }

    [Fact]
    public void ConfirmingAfterAVideoAddsTheAmountsAndCountsUp()
    {
        Launch();
        // Arguments are gold "5", red "10" and a flag marking a reward that came after a video.
        // With true, confirming adds 5 and 10 straight to Data.
        Ctrl.OpenReceiveUI("5", "10", true, null, true);
        ReceiveCompleteUI receive = Screen<ReceiveCompleteUI>();
        Click(receive.sureBtn);
        Assert.False(receive.gameObject.activeSelf);
        Assert.Equal(5, Data.total_packet);
        Assert.Equal(10, Data.fake_packet);
        // The on-screen money texts count up over time, so Wait(2) must pass before they read 10
        // and 5.
        Wait(2);
        Assert.Equal("10", Game.redMoneyText.text);
        Assert.Equal("5", Game.goldMoneyText.text);
    }

    [Fact]
    public void ConfirmingWithoutAVideoTakesTheServerBalancesAndZeroAmountsCloseTheDialog()
    {
        Launch();
        // With remain_packet at 100 and the video flag false, confirming takes the server
        // balances: total 100 + 5 = 105, fake 10.
        server.Player(Token)["remain_packet"] = 100;
        Ctrl.OpenReceiveUI("5", "10", false, null, true);
        Click(Screen<ReceiveCompleteUI>().sureBtn);
        Until(() => Data.total_packet == 105 && Data.fake_packet == 10);
        // A single zero amount still shows the info panel, but both amounts at zero close the
        // dialog at once.
        Ctrl.OpenReceiveUI("5", "0", false, null, false);
        Assert.True(Screen<ReceiveCompleteUI>().objReceiveInfo.activeSelf);
        Ctrl.OpenReceiveUI("0", "0", true, null, true);
        Assert.False(Ctrl.receiveCompleteUI.activeSelf);
    }

    [Fact]
    public void WheelSpinStopsOnTheRewardSlotAndCountsTheSpin()
    {
        Launch();
        Ctrl.luckyTurntableUI.SetActive(true);
        TurntableUI wheel = Screen<TurntableUI>();
        // A fresh player has 20 spins.
        Assert.Equal("20", wheel.surplusCountText.text);
        // The spin is pressed only after the banner has been shown.
        Until(() => ATStandIn.Log.Contains("show banner b_banner"));
        Click(wheel.startTurnBackBtn);
        Until(() => Ctrl.receiveCompleteUI.activeSelf);
        // A reward of 12 lies in the second wheel_term range, one 60° slot on.
        Assert.InRange(wheel.turntableitem.transform.localRotation.eulerAngles.z, 59.5f, 60.5f);
        // One spin raises cur_wheel_count to 1 and the remaining count falls to 19, so remaining
        // is 20 minus the used count.
        Assert.Equal(1, PlayerPrefs.GetInt("cur_wheel_count"));
        Assert.Equal("19", wheel.surplusCountText.text);
        Click(wheel.btnBack);
        // Leaving the wheel removes the banner that opening it showed.
        Assert.Contains("clean banner b_banner", ATStandIn.Log);
    }

    [Fact]
    public void WheelWithNoSpinsLeftOnlyToasts()
    {
        Launch();
        // A used count of 20 leaves 0 spins. Pressing start then only toasts and never asks for a
        // reward video.
        Data.cur_wheel_count = 20;
        Ctrl.luckyTurntableUI.SetActive(true);
        Click(Screen<TurntableUI>().startTurnBackBtn);
        Assert.Contains("转盘次数已用完！！！", Toasts());
        Assert.DoesNotContain("show reward b_reward", ATStandIn.Log);
    }
}
