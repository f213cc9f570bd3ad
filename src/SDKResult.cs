/*
 * Receives the ad SDK's initialization result and only logs a fixed success or failure line,
 * without the message.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using AnyThinkAds.Api;
using UnionUtils;

public class SDKResult : ATSDKInitListener
{
    public void initFail(string message)
    {
        Debug.Log("初始化失败！");
    }

    public void initSuccess()
    {
        Debug.Log("初始化成功！");
    }
}
