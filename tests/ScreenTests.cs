/*
 * Checks screens that open without a round: toasts, the privacy and agreement pages, and the
 * forced update, which downloads into DownLoadApk and ends in an installApk call recorded by
 * AndroidDevice.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void ToastShowsItsTextsThenFadesAndIsRemoved()
    {
        SceneBuilder.Build();
        // The arguments are content first, then title.
        Ctrl.OpenToastUI("红包已到账", "提示");
        ToastUI toast = (ToastUI)Object.FindObjectsOfType(typeof(ToastUI))[0];
        Assert.Equal("提示", toast.textTitle.text);
        Assert.Equal("红包已到账", toast.textContent.text);
        // At 3.2 s the toast has started to fade, and by 3.7 s it is gone from the scene.
        Wait(3.2f);
        Assert.True(toast.GetComponent<CanvasGroup>().alpha < 1);
        Wait(0.5f);
        Assert.Empty(Toasts());
    }

    [Fact]
    public void PolicyAndAgreementShowTheirTextsAndClose()
    {
        SceneBuilder.Build();
        Ctrl.privacyPolicyUI.SetActive(true);
        Ctrl.userAgreementUI.SetActive(true);
        string policy = Screen<PrivacyPolicyUI>().infoText.text;
        string agreement = Screen<UserAgreementUI>().infoText.text;
        Assert.Contains("隐私政策", policy);
        Assert.Contains("用户协议", agreement);
        // The {gamename} placeholder must be replaced in both texts.
        Assert.DoesNotContain("{gamename}", policy + agreement);
        Click(Screen<PrivacyPolicyUI>().closeBtns);
        Click(Screen<UserAgreementUI>().closeBtns);
        Assert.False(Ctrl.privacyPolicyUI.activeSelf || Ctrl.userAgreementUI.activeSelf);
    }

    [Fact]
    public void ForcedUpdateOpensForListedVersionsAndInstallsTheDownload()
    {
        Launch();
        // The argument is a comma list of versions. "0.9.0,0.9.1" leaves the update screen closed,
        // while "0.9.0,1.0.0" opens it.
        Game.CheckVersionUpdate("0.9.0,0.9.1");
        Assert.False(Ctrl.versionUpdateUI.activeSelf);
        Game.CheckVersionUpdate("0.9.0,1.0.0");
        UpdateVersionUI update = Screen<UpdateVersionUI>();
        Click(update.downLoadBtn);
        Assert.True(update.upObj.activeSelf);
        Until(() => AndroidDevice.Calls.Any(c => c.StartsWith("installApk")));
        // The install call carries the saved path after "installApk ". The file must hold all
        // 65536 bytes, and the progress text must have moved off 0%.
        string path = AndroidDevice.Calls.Single(c => c.StartsWith("installApk")).Substring("installApk ".Length);
        Assert.Equal(65536, new FileInfo(path).Length);
        Assert.NotEqual("0%", update.pro.text);
    }

    [Fact]
    public void FailedUpdateDownloadIsNeitherSavedNorInstalled()
    {
        Launch();
        Game.CheckVersionUpdate("1.0.0");
        server.Stop();
        Click(Screen<UpdateVersionUI>().downLoadBtn);
        // The real sleep gives the failed download time to return, and Wait(1) lets the game
        // react. Neither a saved file nor an install call may follow.
        System.Threading.Thread.Sleep(500);
        Wait(1);
        Assert.DoesNotContain(AndroidDevice.Calls, c => c.StartsWith("installApk"));
        Assert.Empty(Directory.GetFiles(Path.Combine(folder, "DownLoadApk")));
    }
}
