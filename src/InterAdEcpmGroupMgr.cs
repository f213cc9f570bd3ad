/*
 * Lazily creates one shared InterAdEcpmGroupMgr through getInstance and supplies EcpmGroupBase
 * with the INTERSTITIAL enum name as its ad type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// 插屏广告 分组策略管理器
/// </summary>
public class InterAdEcpmGroupMgr : EcpmGroupBase
{
    private static InterAdEcpmGroupMgr instance;
    public static InterAdEcpmGroupMgr getInstance()
    {
        if (instance == null)
        {
            instance = new InterAdEcpmGroupMgr();
        }
        return instance;
    }

    protected override string getAdType()
    {
        return EnumClass.AdType.INTERSTITIAL.ToString();
    }
}
