/*
 * Lazily creates one shared RewardAdEcpmGroupMgr through getInstance and supplies EcpmGroupBase
 * with the REWARD_VIDEO enum name as its ad type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// 激励广告 分组策略管理器
/// </summary>
public class RewardAdEcpmGroupMgr : EcpmGroupBase
{
    private static RewardAdEcpmGroupMgr instance;
    public static RewardAdEcpmGroupMgr getInstance()
    {
        if (instance == null)
        {
            instance = new RewardAdEcpmGroupMgr();
        }
        return instance;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.REWARD_VIDEO.ToString();
    }
}
