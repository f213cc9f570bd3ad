using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 工具方法
/// </summary>
public class Constant
{
    /// <summary>
    /// null, empty and the text "null" all count as no value.
    /// </summary>
    public static bool IsNullStr(string str)
    {
        return string.IsNullOrEmpty(str) || str == "null";
    }

    /// <summary>
    /// 当前时间戳（毫秒）
    /// </summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Whether two millisecond timestamps fall on different calendar days.
    /// </summary>
    public static bool IsDiffDate(long now, long last)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(now).LocalDateTime.Date != DateTimeOffset.FromUnixTimeMilliseconds(last).LocalDateTime.Date;
    }

    /// <summary>
    /// 当天注册的玩家为新用户
    /// </summary>
    public static bool IsNewUser()
    {
        GameData.PlayerInfo info = GameManager.GetInstance().GetGameData().playerInfo;
        long createTime;
        return info != null && long.TryParse(info.create_time, out createTime) && !IsDiffDate(GetTimeStamp(), createTime);
    }

    public static string GetTransId()
    {
        return Guid.NewGuid().ToString();
    }

    /// <summary>
    /// The placeholder group "common_xxxxx" gives an empty channel.
    /// </summary>
    public static string GetGroup(string group)
    {
        return group == "common_xxxxx" ? "" : group;
    }

    /// <summary>
    /// 按权重随机，返回下标
    /// </summary>
    public static int GetIndex(List<int> weights)
    {
        int total = 0;
        foreach (int weight in weights)
        {
            total += weight;
        }
        int value = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            value -= weights[i];
            if (value < 0)
            {
                return i;
            }
        }
        return weights.Count - 1;
    }

    public static bool IsApprove()
    {
        JSONObject config = MySentManager.GetInstance().GetConfig();
        return !config.IsNull && config.HasField("is_approve") && config["is_approve"].ToInt() != 0;
    }

    /// <summary>
    /// 转盘剩余次数
    /// </summary>
    public static int GetSurplusWheelCount()
    {
        GameData gameData = GameManager.GetInstance().GetGameData();
        return gameData.config.wheel_limit - gameData.data.cur_wheel_count;
    }

    /// <summary>
    /// The wheel slot whose wheel_term range holds the reward; the first slot when none does.
    /// </summary>
    public static int GetWheelIndex(int reward)
    {
        List<GameData.Wheel> wheels = GameManager.GetInstance().GetGameData().wheel_term;
        for (int i = 0; i < wheels.Count; i++)
        {
            if (reward >= wheels[i].downValue && reward <= wheels[i].upValue)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 按钮按下动画
    /// </summary>
    public static void ButtonPlayAnimation(GameObject obj)
    {
        LeanTween.scale(obj, Vector3.one * 0.9f, 0.1f).setOnComplete(() =>
        {
            LeanTween.scale(obj, Vector3.one, 0.1f);
        });
    }

    /// <summary>
    /// Cuts (not rounds) to the given decimals, e.g. 1.239 → "1.23".
    /// </summary>
    public static string ToFixedFloor(float value, int digits)
    {
        decimal scale = (decimal)Math.Pow(10, digits);
        return (Math.Floor((decimal)value * scale) / scale).ToString("F" + digits);
    }

    /// <summary>
    /// Unix time in seconds as local time text.
    /// </summary>
    public static string unix2Str(long time, string format)
    {
        return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString(format);
    }
}
