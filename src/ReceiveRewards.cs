/// <summary>
/// 手指点击奖励
/// </summary>
public class ReceiveRewards
{
    public int rewards;
    public int acc_tips_state;
}
