using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Session state: the token, the player, the server config and the data the screens show.
/// </summary>
public class GameData
{
    public string token;
    public PlayerInfo playerInfo;
    public Data data = new Data();
    public Config config;
    public List<ReceiveRewards> finger_tap = new List<ReceiveRewards>();
    public List<Wheel> wheel_term = new List<Wheel>();

    [Serializable]
    public class PlayerInfo
    {
        public string token;
        public string group;
        public string aid;
        public string create_time;
        public bool promotion;
        public bool wechat_binded;
    }

    /// <summary>
    /// 服务器配置，字段名与 game/getConf 的 conf 相同
    /// </summary>
    [Serializable]
    public class Config
    {
        public List<int> withdraw;
        public int energy_add;
        public int energy_limit;
        public int windfall_interval;
        public int wheel_limit;
        public int red_max_limit;
        public string reward_id;
        public string inter_id;
        public string full_id;
        public string flow_id;
        public string banner_id;
    }

    public class Wheel
    {
        public int downValue;
        public int upValue;
    }

    /// <summary>
    /// The values saved on the device (wheel count, login reward) are read back when it is made.
    /// </summary>
    public class Data
    {
        public int withDraw;
        public int firstEcpm;
        public bool is_complete_guide;
        public int ad_count;
        public int cur_ad_count;
        public int total_packet;
        public int fake_packet;
        public string version = Application.version;
        public bool is_get_login_reward = SharedPreUtils.GetInstance().getBool("is_get_login_reward", false);
        public int cur_wheel_count = SharedPreUtils.GetInstance().getInt("cur_wheel_count", 0);
    }
}
