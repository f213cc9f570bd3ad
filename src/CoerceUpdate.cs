/*
 * Downloads the update package through DownLoadTool and passes the saved file to the Android
 * installer, using the current Unity activity. DownLoadTool.instance must already be set by its
 * Awake.
 */
using System;
using UnityEngine;

public class CoerceUpdate
{

    public static string DownLoadApkUrl = "https://downloads.crazy-game.example/apk/crazy.apk";
    public static string DownLoadVersion = "1.2.3";

    public static void Check()
    {

    }

    private static AndroidJavaObject activity;
    /// <summary>
    /// Fetches the activity through JNI on the first call and caches it, so it works only on
    /// Android.
    /// </summary>
    public static AndroidJavaObject GetActivity()
    {
        if (activity == null)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    public static void DownLoadApk(Action endAction = null, Action<float> proAction = null)
    {
        // Uses the version string as the file-name suffix, so a file already saved for the same
        // version is installed without downloading it again.
        DownLoadTool.instance.LoadFile(DownLoadApkUrl, DownLoadVersion, (path) =>
        {
            MySentManager.GetInstance().InstallApk(GetActivity(), path);
            endAction?.Invoke();
        }, proAction);
    }
}
