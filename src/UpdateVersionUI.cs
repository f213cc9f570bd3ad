/*
 * Swaps the version-check panel for the download panel, downloads the update with a percentage
 * display, and installs it when done.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 更新版本 UI;
/// </summary>
public class UpdateVersionUI : MonoBehaviour
{ 
    public Text pro;
    public Button downLoadBtn;

    public GameObject checkUpObj;
    public GameObject upObj;

    void Start()
    {
        downLoadBtn.onClick.AddListener(OnClickDownLoadBtn);
    }

    void OnClickDownLoadBtn()
    {
        checkUpObj.SetActive(false);
        upObj.SetActive(true);
        // The version string is the file suffix, so a file already downloaded installs at once
        // with no progress shown.
        DownLoadTool.instance.LoadFile(CoerceUpdate.DownLoadApkUrl, CoerceUpdate.DownLoadVersion, (path) =>
        {
            Debug.Log("下载完成，准备安装");
            MySentManager.GetInstance().InstallApk(CoerceUpdate.GetActivity(), path);
        }, (s) =>
        {
            Debug.Log("下载进度 :" + s);
            // Progress 0.456 is shown as 45%.
            pro.text = Mathf.Floor(s * 100) + "%";
        }
        );

    }
}
