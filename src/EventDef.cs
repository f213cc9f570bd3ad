/// <summary>
/// 事件名
/// </summary>
public class EventDef
{
    /// <summary>
    /// EventBus matches names by string equality, so two events with the same text would reach the
    /// same listeners.
    /// </summary>
    public const string WX_LOGIN_SUCCESS = "--wx-login-success--";
    public const string START_GAME = "--start-game--";
    public const string LOAD_CASH_DATA_SUCCESS = "--load-cash-data-success--";
    public const string UPDATE_CLOCK_IN_INFO = "--update-clock-in-info--";
    public const string UPDATE_USER_COIN = "--update-user-coin--";
    public const string UPDATE_MONEY_EXCHANGE_RATE = "--update-money-exchange-rate--";
}
