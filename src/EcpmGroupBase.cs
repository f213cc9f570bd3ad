/*
 * Picks ECPM group values (integer tiers) for one ad type from a JSON config, and counts the ad
 * requests made for each type per day in SharedPreUtils. getData parses the type's JSON from
 * EcpmDataMgr into an EcpmGroupBean the first time it is needed. Every lookup then reads per-level
 * lists where the player level is 1-based and a level above the configured count reuses the last
 * entry. getRealEcpmIndexForLevel finds an ecpm's position in a level's list; the up, down and
 * time-based methods shift that position and return the value there. updateRequestNum feeds
 * upLayerNum, and checkDiffDate or isFirstForDay zero the counters when the day changes.
 */
using System;
using UnityEngine;

public class EcpmGroupBase
{
    /// <summary>
    /// Counter keys are this prefix, an underscore and the ad type name, e.g.
    /// request_ad_num_INTERSTITIAL.
    /// </summary>
    private static String REQUEST_NUM_KEY_PREFIX = "request_ad_num";
    /// <summary>
    /// Cached config. It stays null while no matching JSON is available, so getData retries the
    /// parse on every call until one succeeds.
    /// </summary>
    private EcpmGroupBean data;
    private static String DIFF_DAY_KEY = "diff_day_key";

    /// <summary>
    /// Subclasses return an EnumClass.AdType name. The base empty string matches no branch in
    /// getData, so data stays null.
    /// </summary>
    protected virtual string getAdType() { return ""; }
    
    private String getLayerConfigKey()
    {

        return "ad_config_group_str_" + getAdType();
    }

    public EcpmGroupBean getData()
    {
        if (data == null)
        {
            JSONObject jsonObject=null;
            // Only reward video, interstitial and native have a JSON source here. Any other type,
            // including FULL_SCREEN_VIDEO, leaves jsonObject null.
            if (getAdType().Equals(EnumClass.AdType.REWARD_VIDEO.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.rewardJson))
            {
                jsonObject = new JSONObject(EcpmDataMgr.instance.rewardJson);
            }
            else if (getAdType().Equals(EnumClass.AdType.INTERSTITIAL.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.instlJson))
            {
                jsonObject = new JSONObject(EcpmDataMgr.instance.instlJson);
            }
            else if (getAdType().Equals(EnumClass.AdType.NATIVE.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.flowJson))
            {
                jsonObject = new JSONObject(EcpmDataMgr.instance.flowJson);
            }
            if (jsonObject ==null)
                data = null;
            else
                data = JsonUtility.FromJson<EcpmGroupBean>(jsonObject.ToString());
        }
        if (data ==null) {
            Debug.Log("配置文件没有找到:" + getAdType());
        }
            return data;
    }

    /**
     * 更新请求次数
     */
    public void updateRequestNum()
    {
        String requestNumKey = REQUEST_NUM_KEY_PREFIX + "_" + getAdType(); //广告类型的 请求KEY
        // A missing key reads as 0, so the first request stores 1.
        int requestNum = SharedPreUtils.GetInstance().getInt(requestNumKey, 0);
        requestNum++;
        SharedPreUtils.GetInstance().putInt(requestNumKey, requestNum);
        Debug.Log("RequestNum:" + requestNum + "|" + getAdType());
    }

    /**
     * 获取请求广告的次数
     *
     * @return
     */
    public int getRequestNum()
    {

        String requestNumKey = REQUEST_NUM_KEY_PREFIX + "_" + getAdType(); //广告类型的 请求KEY
        int requestNum = SharedPreUtils.GetInstance().getInt(requestNumKey, 0);
        return requestNum;
    }

    /**
     * 重置 今日请求次数 key
     */
    private void resetRequestNum()
    {

        // Zeroes the counters of all four ad types, whichever subclass calls it.
        String requestNumKey = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.REWARD_VIDEO;
        SharedPreUtils.GetInstance().putInt(requestNumKey, 0);
        requestNumKey = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.FULL_SCREEN_VIDEO;
        SharedPreUtils.GetInstance().putInt(requestNumKey, 0);
        requestNumKey = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.NATIVE;
        SharedPreUtils.GetInstance().putInt(requestNumKey, 0);
        requestNumKey = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.INTERSTITIAL;
        SharedPreUtils.GetInstance().putInt(requestNumKey, 0);
    }

    /**
     * 检查是否是同一天,次日重置
     */
    public void checkDiffDate()
    {
        // The shared day marker is stored as a string. A value that converts to 0 counts as no
        // marker yet: the current timestamp is saved and nothing is reset.
        long lastSaveTime = Convert.ToInt64(SharedPreUtils.GetInstance().getstring(DIFF_DAY_KEY));
        if (lastSaveTime == 0)
        {
            SharedPreUtils.GetInstance().putstring(DIFF_DAY_KEY, Constant.GetTimeStamp() + "");
        }
        else
        {
            // When Constant.IsDiffDate reports different days, the counters are reset and the
            // marker moves to now, so the next check on the same day does not reset again.
            if (Constant.IsDiffDate(Constant.GetTimeStamp(), lastSaveTime))
            {
                resetRequestNum();
                SharedPreUtils.GetInstance().putstring(DIFF_DAY_KEY, Constant.GetTimeStamp() + "");
            }
        }
    }

    /**
     * 是否是当天第一次
     *
     * @return
     */
    public bool isFirstForDay()
    {
        // This marker is kept per ad type, unlike the one in checkDiffDate, yet a day change on it
        // still resets the request counters of every type.
        String diffDayKey = DIFF_DAY_KEY + "_" + getAdType();

        long lastSaveTime = Convert.ToInt64(SharedPreUtils.GetInstance().getstring(diffDayKey));
        if (lastSaveTime == 0)
        {
            SharedPreUtils.GetInstance().putstring(diffDayKey, Constant.GetTimeStamp() + "");
            return true;
        }
        else
        {
            //判断当前时间 是否是 保存时间 的第二天
            if (Constant.IsDiffDate(Constant.GetTimeStamp(), lastSaveTime))
            {
                resetRequestNum();
                SharedPreUtils.GetInstance().putstring(diffDayKey, Constant.GetTimeStamp() + "");
                return true;
            }
        }
        return false;
    }

    /**
     * 获取开始请求的 ecpm_group_name
     *
     * @return
     */
    public int getStartEcpmGroupName(int level)
    {
        if (level <= 0) level = 1;
        data = getData();
        if (data != null)
        {
            int startEcpmGroupIndex = getStartEcpmGroupNameIndex(level);
            if (data.levels == null || data.levels.Count == 0)
            {
                Debug.Log("ecpm group empty for level, this.data.levels is null|" + getAdType());
                // Returned when the config exists but has no level lists. -1 below means there is
                // no config at all.
                return 500;
            }
            return getEcpmGroupName(level, startEcpmGroupIndex);
        }
        return -1;
    }

    private int getStartEcpmGroupNameIndex(int level)
    {
        // Used when start_ecpm is missing: position 1, the first entry of the level's list.
        int startEcpmGroupIndex = 1;
        if (data.start_ecpm == null || data.start_ecpm.Count == 0)
        {
            Debug.Log("this.data.start_ecpm  is null，  没有配置|" + getAdType());
        }
        else
        {
            //防止 数组越界
            int index = level;
            if (level > data.start_ecpm.Count)
            {
                index = data.start_ecpm.Count;
            }
            //数组从0开始 关卡从 1开始  需-1处理
            index--;
            // Example: start_ecpm [3,2] with level 5 clamps to 2, then index 1, giving start
            // position 2.
            startEcpmGroupIndex = data.start_ecpm[index];
        }

        return startEcpmGroupIndex;
    }

    private int getEcpmGroupName(int level, int startEcpmGroupIndex)
    {
        Level levelData = getLevelData(level);
        // A start position past the list is cut to its last element; e.g. position 7 on a 4-item
        // list returns level[3].
        if (startEcpmGroupIndex >= levelData.level.Count)
        {
            startEcpmGroupIndex = levelData.level.Count;
        }
        //防止 数组越界
        //数组从0开始 关卡从 1开始  需-1处理
        return levelData.level[startEcpmGroupIndex - 1];
    }

    /// <summary>
    /// Returns data.levels[level-1], reusing the last level for any higher one; e.g. level 5 with 3
    /// entries returns levels[2]. Callers must pass level ≥ 1 and have a non-empty levels list.
    /// </summary>
    private Level getLevelData(int level)
    {
        int index = level;
        if (level >= data.levels.Count)
        {
            index = data.levels.Count;
        }
        //防止 数组越界
        //数组从0开始 关卡从 1开始  需-1处理
        return data.levels[index - 1];
    }

    /**
     * 获取向上跳转的层数
     */
    public int upLayerNum(int level)
    {
        if (level <= 0) level = 1;

        data = getData();
        if (data != null)
        {

            int requestNum = getRequestNum();

            int levelIndex = level;
            if (level >= data.up_layers.Count)
            {
                levelIndex = data.up_layers.Count;
            }

            // Each Layer pairs a request-count limit (layer[0]) with a jump size (layer[1]), and
            // the first limit not below the current count wins. Example: [[5,1],[20,2]] with 7
            // requests returns 2. With 25 requests nothing matches and the default 2 below
            // applies.
            UpLayer upLayer = data.up_layers[levelIndex - 1];
            for (int i = 0; i < upLayer.up_layer.Count; i++)
            {
                Layer layer = upLayer.up_layer[i];
                if (requestNum <= layer.layer[0])
                {
                    return layer.layer[1];
                }
            }

        }
        Debug.Log("获取向上跳转层级 走默认 =2");
        return 2;
    }

    public int downLayerNum(int level)
    {
        if (level <= 0) level = 1;

        data = getData();
        if (data != null)
        {
            int levelIndex = level;
            if (level >= data.down_layer.Count)
            {
                levelIndex = data.down_layer.Count;
            }
            // down_layer holds one jump size per level, and the last one is reused for higher
            // levels. Without config the method returns 1.
            return data.down_layer[levelIndex - 1];
        }
        Debug.Log("获取向下跳转层级 走默认 =2|" + getAdType());
        return 1;
    }

    /**
     * 获取向上请求的GrounpName
     *
     * @param level
     * @param real_ecpm
     * @return
     */
    public int nextUpEcpmGroupName(int level, double real_ecpm)
    {
        int upIndex = upLayerNum(level);

        data = getData();
        if (data != null)
        {
            int index = getRealEcpmIndexForLevel(level, real_ecpm);
            //向上取一档数据
            index = index - upIndex;
            if (index < 0)
            {
                index = 0;
            }
            return getLevelData(level).level[index];
        }
        Debug.Log("配置没到找到：level=" + level + ",real_ecpm=" + real_ecpm + "|" + getAdType());
        return -1;
    }

    /**
     * 获取向下请求的 GroupName
     *
     * @param level
     * @param group_ecpm
     * @return
     */
    public int nextDownEcpmGroupName(int level, double group_ecpm)
    {
        int downIndex = downLayerNum(level);

        data = getData();
        if (data != null)
        {
            int index = getRealEcpmIndexForLevel(level, group_ecpm);
            // Adding moves toward lower groups, and the result is capped at the last element. With
            // the same list and a down jump of 1, 70 gives index 2 and 60 is returned.
            index = index + downIndex;
            Level levelData = getLevelData(level);
            if (index >= levelData.level.Count)
            {
                index = levelData.level.Count - 1;
            }
            return levelData.level[index];
        }
        Debug.LogError("配置没到找到：level=" + level + ",group_ecpm=" + group_ecpm + "|" + getAdType());
        return -1;
    }

    /**
     * 获取real_ecpm 属于 LEVEL 的多少分层
     * @param level
     * @param real_ecpm
     * @return
     */
    public int getRealEcpmIndexForLevel(int level, double real_ecpm)
    {
        Level levelData = getLevelData(level);
        int index = levelData.level.Count - 1;
        //循环ground_ecpm,看该用哪一个
        for (int i = 0; i < levelData.level.Count; i++)
        {
            int value = levelData.level[i];
            if (value == real_ecpm)
            {
                index = i;
                break;
            }
            else if (value < real_ecpm)
            {
                index = i - 1;
                break;
            }
        }
        return index;
    }

    /**
     * 根据时间计算下一次的ecpm
     * @param level
     * @param last_time
     * @param last_group_name
     * @return
     */
    public int nextEcpmGroupNameForTime(int level, long last_time, int last_group_name)
    {

        data = getData();
        if (data != null)
        {
            // step_times is indexed without the level ≤ 0 clamp used elsewhere, so level must be
            // at least 1.
            StepTime stepTime = data.step_times[Math.Min(level, data.step_times.Count) - 1];
            //计算间隔时间 （严格计算）
            if ((Constant.GetTimeStamp() - last_time) / 1000 >= stepTime.step_time[0]) {
                int value = stepTime.step_time[1];
                int index = getRealEcpmIndexForLevel(level, last_group_name);

                //获取下一档
                index -= value;
                if (index < 0)
                {
                    index = 0;
                }
                return getLevelData(level).level[index];
            }
            return -1;
        }
        return -1;
    }

}
