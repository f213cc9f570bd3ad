/// <summary>
/// 打卡提现档位列表，数据来自 UPDATE_CLOCK_IN_INFO (payInfo 的 pay)
/// </summary>
public class PadCashHigh : PadCashLow
{
    void OnEnable()
    {
        EventBus.GetInstance().AddListener(EventDef.UPDATE_CLOCK_IN_INFO, OnClockInInfo);
    }

    /// <summary>
    /// Removing the listener on disable keeps a hidden list from rebuilding its rows.
    /// </summary>
    void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.UPDATE_CLOCK_IN_INFO, OnClockInInfo);
    }

    /// <summary>
    /// Rebuilds all rows from the payload's items list; the payload must be a JSONObject.
    /// </summary>
    private void OnClockInInfo(object param)
    {
        ShowItems(((JSONObject)param)["items"]);
    }
}
