using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void NewPlayerRegistersSignsInAndStartsARound()
    {
        Launch();
        Until(() => server.Player(Token)?["energy"] != null);
        Assert.Equal(new[] { "user/register", "user/wxbind", "user/login", "game/getConf" }, server.Requests.Take(4));
        Assert.False(Ctrl.loadingUI.activeSelf);
        Assert.Equal(9, Game.energy);
        Assert.Equal(9, PlayerPrefs.GetInt("cur_energy"));
        Assert.Equal(9, (int)server.Player(Token)["energy"]);
        Assert.Equal(1, Game.lv);
        Assert.All(Game.StarList.Cast<Star>(), s => Assert.InRange(s.color, 0, 2));
    }
}
