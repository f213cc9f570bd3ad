/*
 * Exercises the level-pass dialog and the star grid: the out-of-energy video, moving to the next
 * level, colour counts by level and clearing the grid. Energy is compared in the game field, the
 * cur_energy pref and the server record.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void OutOfEnergyVideoGrantsEnergyUpToTheLimit()
    {
        Launch();
        Game.energy = 0;
        Ctrl.OpenPassUI(1);
        PassUI pass = Screen<PassUI>();
        Click(pass.nextLvBtn);
        Assert.True(pass.notEnergyPanel.activeSelf);
        Click(pass.getNowBtn);
        Until(() => pass.energyPanel.activeSelf);
        // The video offers +5. From 0 that gives 5, but from 8 it stops at 10, so 10 is the energy
        // limit.
        Assert.Equal("+5", pass.energyAddText.text);
        Click(pass.receiveBtn);
        Assert.Equal(5, Game.energy);
        Assert.Equal(5, PlayerPrefs.GetInt("cur_energy"));
        Until(() => (int?)server.Player(Token)["energy"] == 5);
        Game.energy = 8;
        Ctrl.OpenPassUI(2);
        Click(pass.receiveBtn);
        Assert.Equal(10, Game.energy);
    }

    [Fact]
    public void NextLevelSpendsEnergyStartsTheRoundAndOpensRedPacketFiveOnEvenLevels()
    {
        Launch();
        Star first = Game.StarList[0, 0];
        Game.lv = 2;
        Ctrl.OpenPassUI(1);
        PassUI pass = Screen<PassUI>();
        Click(pass.nextLvBtn);
        Assert.False(pass.gameObject.activeSelf);
        // Starting the next level spends one energy, so 9 becomes 8.
        Assert.Equal(8, Game.energy);
        // A different object in cell [0,0] shows that the grid was rebuilt.
        Assert.NotSame(first, Game.StarList[0, 0]);
        // Level 2 is even, so red packet 5 opens.
        Assert.Equal("title5", Screen<RedPacketUI>().titleImg.sprite.name);
        Until(() => (int?)server.Player(Token)["energy"] == 8);
    }

    [Fact]
    public void ColoursGrowWithTheLevelAndDestroyingEmptiesTheGrid()
    {
        Launch();
        Game.lv = 21;
        Game.CreateStarList();
        // Level 21 allows colours up to 3, and level 101 allows colours up to 4.
        Assert.Equal(3, Game.StarList.Cast<Star>().Max(s => s.color));
        Game.lv = 101;
        Game.CreateStarList();
        Assert.Equal(4, Game.StarList.Cast<Star>().Max(s => s.color));
        Game.DestoryStars();
        // Destroying stars takes time. After 12 seconds no stars remain, either in the data or as
        // children of starGrid.
        Wait(12);
        Assert.Equal(0, Game.HaveStar());
        Assert.Equal(0, Game.starGrid.childCount);
    }
}
