/// <summary>
/// ECPM 分层配置 (JSON)，由调用方设置
/// </summary>
public class EcpmDataMgr
{
    private static EcpmDataMgr _instance;

    /// <summary>
    /// The instance is created on first access.
    /// </summary>
    public static EcpmDataMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EcpmDataMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// These JSON strings stay null until a caller sets them.
    /// </summary>
    public string rewardJson;
    public string instlJson;
    public string flowJson;
}
