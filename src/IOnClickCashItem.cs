/// <summary>
/// Receives a cash row's click; PadCashLow implements it to select that row's tier.
/// </summary>
public interface IOnClickCashItem
{
    void OnClickClockInCashItem(CashItemInfo info);
}
