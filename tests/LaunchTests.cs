/*
 * Checks the game's start-up path against the test server: a first launch, a second launch after
 * editing the server record, a stopped server, the first tutorial step and approve mode. Each test
 * starts with Launch or SceneBuilder.Build. It then reads game fields, PlayerPrefs and the
 * server's request log and player record. Values the server receives later are checked inside
 * Until, while in-game values are asserted right after Launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void NewPlayerRegistersSignsInAndStartsARound()
    {
        Launch();
        // The ?. covers the case where the player record does not exist yet. Token is read again
        // on each check because registration supplies it.
        Until(() => server.Player(Token)?["energy"] != null);
        // Order matters here: a new player registers, binds, logs in and then fetches the config.
        // Only the first four requests are compared.
        Assert.Equal(new[] { "user/register", "user/wxbind", "user/login", "game/getConf" }, server.Requests.Take(4));
        Assert.False(Ctrl.loadingUI.activeSelf);
        // The same energy, 9, is expected in the game field, the cur_energy pref and the server
        // record, so a change to it must hold in all three.
        Assert.Equal(9, Game.energy);
        Assert.Equal(9, PlayerPrefs.GetInt("cur_energy"));
        Assert.Equal(9, (int)server.Player(Token)["energy"]);
        Assert.Equal(1, Game.lv);
        // The bound code must be exactly 32 lowercase hex characters.
        Assert.Matches("^[0-9a-f]{32}$", (string)server.Player(Token)["wx_code"]);
        // At level 1 every star colour lies in 0..2. RoundTests shows the range widening at higher
        // levels.
        Assert.All(Game.StarList.Cast<Star>(), s => Assert.InRange(s.color, 0, 2));
    }

    [Fact]
    public void ReturningPlayerSkipsRegisterAndTakesLevelAndEnergyFromTheServer()
    {
        Launch();
        // The token is kept so the second launch can be checked to reuse it instead of registering
        // again.
        string token = Token;
        Until(() => server.Player(token)["energy"] != null);
        server.Player(token)["lv"] = 7;
        server.Player(token)["energy"] = 4;
        // Fresh resets the game side, while the server keeps the edited record. The request log is
        // cleared so that only the second launch's requests are checked.
        Fresh();
        server.Requests.Clear();
        Launch();
        Assert.DoesNotContain("user/register", server.Requests);
        Assert.Equal(token, Token);
        Assert.Equal(7, Game.lv);
        // Server energy 4 arrives as 3, one lower, while level 7 is taken as it stands.
        Assert.Equal(3, Game.energy);
    }

    [Fact]
    public void UnreachableServerShowsAToast()
    {
        // The server is stopped before the scene is built, so start-up must end in a toast with
        // the loading screen still up.
        server.Stop();
        SceneBuilder.Build();
        Until(() => Toasts().Length > 0);
        Assert.True(Ctrl.loadingUI.activeSelf);
    }

    [Fact]
    public void TutorialStepOneShowsUntilItsButtonEndsIt()
    {
        Launch();
        HelpUI help = HelpUI.GetInstance();
        Assert.True(help.helpObj.activeSelf);
        Assert.Equal("新手引导", help.helpInfoPanel.titleText.text);
        // The guide image's material carries the tutorial step in _Index, and step one is 1.
        Assert.Equal(1, help.guide.GetComponent<UnityEngine.UI.Image>().material.values["_Index"]);
        Click(help.helpBtn);
        Assert.False(help.helpObj.activeSelf);
        // Closing the step is reported to the server as is_complete_guide = 1.
        Until(() => (int?)server.Player(Token)["is_complete_guide"] == 1);
    }

    [Fact]
    public void ApproveModeTakesTheStoredLevelAndStartsNoRedPacketTimer()
    {
        // With IsApprove at 1, the level comes from the cur_lv pref and no ShowRedPacket invoke is
        // scheduled.
        AndroidDevice.IsApprove = 1;
        PlayerPrefs.SetInt("cur_lv", 7);
        Launch();
        Assert.Equal(7, Game.lv);
        Assert.False(Game.IsInvoking("ShowRedPacket"));
    }
}
