/*
 * Downloads a file to the DownLoadApk folder under persistentDataPath, or reuses a file already
 * saved there, and reports the local path. The file name comes from the last URL segment plus a
 * suffix, and the extension is always apk. The static instance is set in Awake, so callers need
 * the component alive in the scene first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// 下载工具
/// </summary>
public class DownLoadTool : MonoBehaviour
{
    public static DownLoadTool instance;

    public static string persistentPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void DownLoadInstall(string url)
    {
        // Uses the fixed suffix "1", so later calls with the same url install the cached file.
        LoadFile(url, "1", (path) =>
        {
            MySentManager.GetInstance().InstallApk(CoerceUpdate.GetActivity(), path);
        });
    }

    /// <summary>
    /// The check fails only when url and suffix are both empty. A cached file calls endAction at
    /// once and makes no progress calls.
    /// </summary>
    public void LoadFile(string url, string _suffix = "", Action<string> endAction = null, Action<float> proAction = null)
    {
        if (!string.IsNullOrEmpty(url + _suffix))
        {
            if (!File.Exists(GetSavePath(url + _suffix, _suffix)))
            {
                // Deletes every file in the folder before the download, so only the newest
                // download stays on disk.
                CreatePath(Path.Combine(persistentPath, "DownLoadApk"));
                StartCoroutine(DownLoadFileByUnityWebRequest(url, _suffix, endAction, proAction));
            }
            else
            {
                endAction?.Invoke(GetSavePath(url + _suffix, _suffix));
            }
        }
        else
        {
            Debug.LogError("WebUtils error: url is null!");
        }
    }

    IEnumerator DownLoadFileByUnityWebRequest(string url, string _suffix = "", Action<string> callback = null, Action<float> proAction = null)
    {


        WWW uwr = new WWW(url);
        // Reports progress from 0 to 1 each frame until the request finishes.
        while (!uwr.isDone)
        {
            proAction?.Invoke(uwr.progress);
            yield return null;
        }
        yield return uwr;
        if (!string.IsNullOrEmpty(uwr.error))
        {
            Debug.LogError("DownLoad error: " + uwr.error);
            // On an error the callback is never called, so callers get no completion.
            yield break;
        }
        // Only http or https urls are written to disk, yet the callback still receives the save
        // path.
        if (url.Substring(0, 4) == "http")
        {
            Debug.Log(GetSavePath(url + _suffix, ""));
            SaveAssets( GetSavePath(url + _suffix, _suffix), uwr.bytes);
        }
        callback?.Invoke(GetSavePath(url + _suffix, _suffix));
    }

    public static void SaveAssets(string path, byte[] bytes)
    {
        FileStream fsSave = new FileStream(path, FileMode.Create);
        fsSave.Write(bytes, 0, bytes.Length);
        fsSave.Close();
    }

    /// <summary>
    /// For a url ending in game.apk with suffix 7, the name part ends in game.apk7; splitting on
    /// dots and then on slashes gives game, so the file is game7.apk. The url is expected to
    /// contain at least one dot.
    /// </summary>
    public static string GetSavePath(string url, string version = "")
    {
        string _suffix = GetSuffix(url);
        string _nameFormat = "{0}{1}.{2}";
        return Path.Combine(Path.Combine(persistentPath, "DownLoadApk"), string.Format(_nameFormat, GetFileName(url), version, _suffix));
    }

    public static string GetFileName(string url)
    {
        string[] _Parts1 = url.Split('.');
        string[] _Parts = _Parts1[_Parts1.Length - 2].Split('/');
        return _Parts[_Parts.Length - 1];
    }

    /// <summary>
    /// Removes only files, then recreates the empty folder.
    /// </summary>
    private static void CreatePath(string path)
    {
        if (Directory.Exists(path))
        {
            string[] files = Directory.GetFiles(path);
            foreach (var item in files)
            {
                File.Delete(item);
            }
            Directory.Delete(path);
        }
        Directory.CreateDirectory(path);
    }

    public static string GetSuffix(string url)
    {
        return "apk";
    }
}
