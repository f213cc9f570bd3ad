/*
 * Holds key names as string constants, one per stored value, grouped by feature with a note on
 * each. Because they are const, each string is compiled into every caller, so editing a value
 * changes the key every caller uses at once, while renaming a constant only breaks the callers
 * that name it.
 */
using UnityEngine;

public class SharedDef
{
    /// <summary>
    /// Most values equal their constant's name; curLv ("cur_lv") and isBindWx ("isbindwx") differ,
    /// so search by the string value when tracing a key.
    /// </summary>
    public const string token = "token"; //token
    public const string avatar = "avatar"; //头像
    public const string nickname = "nickname"; //昵称
    public const string curLv = "cur_lv"; // 等级
    public const string isBindWx = "isbindwx"; //是否绑定微信

    public const string manual_add_energy_value = "manual_add_energy_value"; // 添加的能量
    public const string manual_random_value = "manual_random_value";//手动添加随机能量值
    public const string last_login_time = "last_login_time";//上次登录时间

    public const string friend = "friend"; // 好友列表          
    public const string friend_egg = "friend_egg"; // 好友未孵化的蛋列表  

    public const string is_layed = "is_layed";//是否下蛋（是否点击）
    public const string cur_last_lay_time = "cur_last_lay_time"; //上次下蛋时间
    public const string eggs = "eggs"; //孵蛋列表 

    public const string cur_wheel_count = "cur_wheel_count"; //章鱼机转轮次数 
    public const string cur_bubble_count = "cur_bubble_count"; //章鱼机泡泡次数

    public const string cur_online_count = "cur_online_count"; //在线领取奖次数
    public const string cur_receive_count = "cur_receive_count";//蛋生长任务领取奖次数
    public const string is_get_login_reward = "is_get_login_reward"; //是否领取登录奖  0 未领取，1领取

    public const string is_complete_guide = "is_complete_guide"; //是否完成新手引导
    public const string is_complete_withdraw_guide = "is_complete_withdraw_guide"; //是否完成新手提现引导

    /// <summary>
    /// cur_clockin_egg spells clockin in lowercase, while the cur_clockIn_ keys below use a capital
    /// I, so the two spellings are distinct strings.
    /// </summary>
    public const string cur_clockin_egg = "cur_clockin_egg"; //每日任务打卡蛋数
    public const string cur_batch = "cur_batch"; //章鱼机抽奖批次  鱼雷斗地主
    public const string cur_gold_egg_num = "cur_gold_egg_num"; //蛋生长的金蛋数
    public const string cur_nor_egg_num = "cur_nor_egg_num"; //蛋生长的普通蛋数
    public const string cur_accelerate_num = "cur_accelerate_num"; //蛋生长的加速数



    //排行榜数据
    public const string cur_player_info = "cur_player_info"; //玩家个人信息

    public const string cur_energy = "cur_energy"; //玩家孵蛋能量


    public const string cur_clockIn_issue = "cur_clockIn_issue"; //当前开启的打卡暂停的期数
    public const string cur_clockIn_status = "cur_clockIn_status"; //当前开启的打卡暂停的状态
    public const string cur_clockIn_start_time = "cur_clockIn_start_time"; //当前打卡的开始时间
    public const string cur_clockIn_amount = "cur_clockIn_amount"; //当前开启打卡暂停的首期金额
    public const string cur_clockIn_applicants = "cur_clockIn_applicants"; //当前开启打卡暂停的参与人数
    public const string cur_clockIn_date = "cur_clockIn_date"; //章鱼机糖果金币 记录时间
}
