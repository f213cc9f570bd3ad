/*
 * Exercises the withdraw screen: the low tier rows, the clock-in rows, row selection and balance
 * refusals, both local and from the server. Rows gathers every ClockInCashItem in the scene, so
 * row indices follow the order FindObjectsOfType returns them in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WithdrawTests : GameTest
{
    static ClockInCashItem[] Rows()
    {
        return Object.FindObjectsOfType(typeof(ClockInCashItem)).Cast<ClockInCashItem>().ToArray();
    }

    [Fact]
    public void WithdrawalPaysTheChosenRowFromTheBalance()
    {
        Launch();
        server.Player(Token)["remain_packet"] = 100;
        Ctrl.withdrawUI.SetActive(true);
        ContentCashLow low = Screen<ContentCashLow>();
        // The description text is filled in asynchronously, so rows are read only after it is no
        // longer empty.
        Until(() => low.textCashDesc.text != "");
        Assert.StartsWith("1. 红包满足档位金额即可提现", low.textCashDesc.text);
        Assert.Equal(new[] { "0.30元", "1.00元", "3.00元", "5.00元" }, Rows().Select(r => r.textMoney.text));
        // Clicking row 0 after row 1 moves the highlight to row 0 and clears it from row 1.
        Click(Rows()[1].btnCash);
        Click(Rows()[0].btnCash);
        Assert.True(Rows()[0].imgBgSelected.gameObject.activeSelf);
        Assert.False(Rows()[1].imgBgSelected.gameObject.activeSelf);
        Click(low.btnCash);
        Until(() => Toasts().Contains("提现成功"));
        // Row 0 is 0.30 and the balance falls from 100 to 70, both in Data and on the server. So
        // 1.00 on screen equals 100 balance units.
        Assert.Equal(70, Data.total_packet);
        Assert.Equal(70, (int)server.Player(Token)["remain_packet"]);
        Click(Screen<CashUI>().backBtn);
        Assert.False(Ctrl.withdrawUI.activeSelf);
    }

    [Fact]
    public void ClockInRowsWithdrawToo()
    {
        Launch();
        server.Player(Token)["remain_packet"] = 100;
        Ctrl.withdrawUI.SetActive(true);
        ContentCashHigh high = Screen<ContentCashHigh>();
        high.gameObject.SetActive(true);
        // The high content is switched on by hand. It lists seven rows, and the last, the 30-day
        // clock-in, is shown disabled.
        Until(() => high.textCashDesc.text != "" && Rows().Length == 7);
        Assert.Equal("连续打卡30天", Rows()[6].textTitle.text);
        Assert.True(Rows()[6].imgBgDisabled.gameObject.activeSelf);
        Click(high.btnCash);
        // Withdrawing here takes 50 from the 100 balance.
        Until(() => Data.total_packet == 50);
    }

    [Fact]
    public void WithdrawalRefusesTooLittleLocallyAndOnTheServer()
    {
        Launch();
        Ctrl.withdrawUI.SetActive(true);
        Until(() => Rows().Length == 4);
        ContentCashLow low = Screen<ContentCashLow>();
        // Row 3 (5.00) against an empty balance is refused locally with 红包不足. Row 0 gets as far as
        // the server, which answers 余额不足 and leaves remain_packet at 0.
        Click(Rows()[3].btnCash);
        Click(low.btnCash);
        Assert.Contains("红包不足", Toasts());
        Click(Rows()[0].btnCash);
        Click(low.btnCash);
        Until(() => Toasts().Contains("余额不足"));
        Assert.Equal(0, (int)server.Player(Token)["remain_packet"]);
    }
}
