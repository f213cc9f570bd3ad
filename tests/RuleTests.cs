/*
 * Tests rule helpers that need little or no scene: ECPM tier choice for reward and interstitial
 * ads, per-type request counts with the daily reset, weighted draws, calendar-day comparison,
 * empty-text checks, wheel slots, withdraw targets, config parsing and same-colour grouping. The
 * ECPM tests write JSON straight into EcpmDataMgr. They then read the results through the two
 * group managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    static string Tiers(string start)
    {
        // Builds ECPM config with two level lists (900..100 and 800..200), a start list from the
        // caller, up-layer pairs [3,1] and [10,3], down layers [1,2] and a step time of [30,2].
        return $$"""{"levels":[{"level":[900,700,500,300,100]},{"level":[800,600,400,200]}],"start_ecpm":{{start}},"up_layers":[{"up_layer":[{"layer":[3,1]},{"layer":[10,3]}]}],"down_layer":[1,2],"step_times":[{"step_time":[30,2]}]}""";
    }

    static long Ms(int month, int day, int hour)
    {
        // Gives Unix milliseconds for half past the hour on a local date in a fixed year, so day
        // boundaries follow the local time zone.
        return new DateTimeOffset(new DateTime(2024, month, day, hour, 30, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds();
    }

    [Fact]
    public void EcpmTiersStartMoveAndStepUpWithinTheLevelLists()
    {
        EcpmDataMgr.instance.rewardJson = Tiers("[2,3]");
        EcpmDataMgr.instance.instlJson = Tiers("[9]");
        RewardAdEcpmGroupMgr reward = RewardAdEcpmGroupMgr.getInstance();
        // start_ecpm holds a 1-based position per level. With [2,3], level 1 takes the 2nd of
        // 900..100 (700) and level 2 takes the 3rd of 800..200 (400); level 0 acts like 1 and
        // level 7 like 2. The interstitial's [9] points past both lists, so it gives their last
        // entries, 100 and 200.
        Assert.Equal(new[] { 700, 700, 400, 400 }, new[] { 0, 1, 2, 7 }.Select(reward.getStartEcpmGroupName));
        Assert.Equal(new[] { 100, 200 }, new[] { 1, 2 }.Select(InterAdEcpmGroupMgr.getInstance().getStartEcpmGroupName));

        // Moving up one layer takes 500 to 700. The value 650 falls between tiers, counts from 700
        // and lands on 900. The value 950, above the list, stays at the top, 900.
        Assert.Equal(700, reward.nextUpEcpmGroupName(1, 500));
        Assert.Equal(900, reward.nextUpEcpmGroupName(1, 650));
        Assert.Equal(900, reward.nextUpEcpmGroupName(1, 950));
        // down_layer gives one step at level 1 and two at level 2. So 800 becomes 400, while 100
        // and 400 stay at their list's bottom.
        Assert.Equal(500, reward.nextDownEcpmGroupName(1, 700));
        Assert.Equal(100, reward.nextDownEcpmGroupName(1, 100));
        Assert.Equal(400, reward.nextDownEcpmGroupName(2, 800));
        Assert.Equal(200, reward.nextDownEcpmGroupName(2, 400));

        List<int> ups = new List<int>();
        for (int requests = 0; requests <= 11; requests++)
        {
            ups.Add(reward.upLayerNum(1));
            reward.updateRequestNum();
        }
        // Each up-layer pair is [request limit, layers]. Counts 0–3 give 1 and counts 4–10 give 3.
        // Past 10 the value falls back to 2, the same as with no config.
        Assert.Equal(new[] { 1, 1, 1, 1, 3, 3, 3, 3, 3, 3, 3, 2 }, ups);
        // After 12 requests the step is 2, so 100 passes 300 and lands on 500.
        Assert.Equal(500, reward.nextUpEcpmGroupName(1, 100));

        long now = Constant.GetTimeStamp();
        // Once at least 30 s have passed since the given time, step_time [30,2] moves two tiers:
        // 300 becomes 700, 700 stops at 900 and 400 on list 2 becomes 800. At 29 s nothing is due
        // and -1 is returned.
        Assert.Equal(700, reward.nextEcpmGroupNameForTime(1, now - 31000, 300));
        Assert.Equal(900, reward.nextEcpmGroupNameForTime(1, now - 31000, 700));
        Assert.Equal(800, reward.nextEcpmGroupNameForTime(2, now - 31000, 400));
        Assert.Equal(-1, reward.nextEcpmGroupNameForTime(1, now - 29000, 300));
    }

    [Fact]
    public void EcpmRequestCountsAreKeptPerTypeAndClearedOnANewDay()
    {
        RewardAdEcpmGroupMgr reward = RewardAdEcpmGroupMgr.getInstance();
        InterAdEcpmGroupMgr inter = InterAdEcpmGroupMgr.getInstance();
        reward.updateRequestNum();
        reward.updateRequestNum();
        inter.updateRequestNum();
        reward.checkDiffDate();
        // Counts are kept per ad type: two reward requests and one interstitial request. A check
        // on the same day leaves both counts as they are.
        Assert.Equal((2, 1), (reward.getRequestNum(), inter.getRequestNum()));

        string[] types = Enum.GetNames(typeof(EnumClass.AdType));
        foreach (string type in types)
        {
            SharedPreUtils.GetInstance().putInt("request_ad_num_" + type, 4);
        }
        // A diff_day_key one day back (86 400 000 ms) makes the next checkDiffDate reset every
        // type's request_ad_num_ key to 0. This holds even when the interstitial manager is the
        // one that calls it.
        SharedPreUtils.GetInstance().putstring("diff_day_key", (Constant.GetTimeStamp() - 86400000).ToString());
        inter.checkDiffDate();
        Assert.All(types, type => Assert.Equal(0, PlayerPrefs.GetInt("request_ad_num_" + type, -1)));

        // A later check on the new day keeps the fresh count of 1.
        reward.updateRequestNum();
        reward.checkDiffDate();
        Assert.Equal(1, reward.getRequestNum());

        // isFirstForDay is true once per day for each type. The second reward call gives false,
        // while the interstitial's first call still gives true.
        Assert.True(reward.isFirstForDay());
        Assert.False(reward.isFirstForDay());
        Assert.True(inter.isFirstForDay());
    }

    [Fact]
    public void EcpmWithoutConfigFallsBackAndPicksUpALaterConfig()
    {
        RewardAdEcpmGroupMgr reward = RewardAdEcpmGroupMgr.getInstance();
        // Without rewardJson the start is -1, up is 2, down is 1 and moving up gives -1.
        Assert.Equal(-1, reward.getStartEcpmGroupName(1));
        Assert.Equal(2, reward.upLayerNum(1));
        Assert.Equal(1, reward.downLayerNum(1));
        Assert.Equal(-1, reward.nextUpEcpmGroupName(1, 500));

        // JSON set later is picked up by the same manager. The interstitial, still without config,
        // keeps giving -1.
        EcpmDataMgr.instance.rewardJson = Tiers("[2]");
        Assert.Equal(700, reward.getStartEcpmGroupName(1));
        Assert.Equal(-1, InterAdEcpmGroupMgr.getInstance().getStartEcpmGroupName(1));
    }

    [Fact]
    public void WeightedIndexFollowsTheWeights()
    {
        // A zero first weight always gives index 1 and a zero second weight always gives 0. With
        // weights 1:3, about a quarter of 4000 draws, 800 to 1200, land on 0.
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(1, Constant.GetIndex(new List<int> { 0, 5 })));
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(0, Constant.GetIndex(new List<int> { 5, 0 })));
        int[] draws = Enumerable.Range(0, 4000).Select(_ => Constant.GetIndex(new List<int> { 1, 3 })).ToArray();
        Assert.All(draws, i => Assert.InRange(i, 0, 1));
        Assert.InRange(draws.Count(i => i == 0), 800, 1200);
    }

    [Fact]
    public void DatesDifferByCalendarDayAndNullTextsAreEmpty()
    {
        // Dates are compared by local calendar day, in either order. 23:30 and 00:30 of one day
        // match, neighbouring days differ, and the same day a month apart differs.
        Assert.False(Constant.IsDiffDate(Ms(5, 10, 23), Ms(5, 10, 0)));
        Assert.True(Constant.IsDiffDate(Ms(5, 11, 0), Ms(5, 10, 23)));
        Assert.True(Constant.IsDiffDate(Ms(5, 10, 23), Ms(5, 11, 0)));
        Assert.True(Constant.IsDiffDate(Ms(6, 10, 12), Ms(5, 10, 12)));

        // null, the empty string and the text "null" all count as empty, but "0" does not.
        Assert.True(Constant.IsNullStr(null));
        Assert.True(Constant.IsNullStr(""));
        Assert.True(Constant.IsNullStr("null"));
        Assert.False(Constant.IsNullStr("0"));
    }

    [Fact]
    public void WheelIndexIsTheRangeHoldingTheReward()
    {
        Launch();
        // The index is the wheel_term range that holds the value. 1 and 10 give 0, 11 gives 1 and
        // 500 gives 5 (range 201–500). 501, past every range, gives 0.
        Assert.Equal(new[] { 0, 0, 1, 5, 0 }, new[] { 1, 10, 11, 500, 501 }.Select(Constant.GetWheelIndex));
    }

    [Fact]
    public void WithdrawTargetIsTheFirstTierAtOrAboveTheLevel()
    {
        Launch();
        CashDataManager cash = CashDataManager.GetInstance();
        List<(int, float)> seen = new List<(int, float)>();
        foreach (int lv in new[] { 1, 3, 4, 60, 61 })
        {
            Game.lv = lv;
            // The target is the first withdraw tier at or above the level. Levels 1 and 3 give
            // tier 3 paying 0.3, level 4 gives tier 10 paying 1, and levels 60 and 61 give tier 60
            // paying 5, so the top tier holds past its level.
            seen.Add((cash.GetTargetLv(), cash.GetMoneyAmount()));
        }
        Assert.Equal(new[] { (3, 0.3f), (3, 0.3f), (10, 1f), (60, 5f), (60, 5f) }, seen);
    }

    [Fact]
    public void ConfigFingerTapAndWheelTermAreParsed()
    {
        Launch();
        List<ReceiveRewards> taps = Game.GetGameData().finger_tap;
        Assert.Equal(3, taps.Count);
        Assert.InRange(taps[0].rewards, 1, 5);
        Assert.Contains(taps[0].acc_tips_state, new[] { 1, 2 });
        Assert.Equal(10, taps[1].rewards);
        Assert.Contains(taps[1].acc_tips_state, new[] { 0, 1 });
        Assert.InRange(taps[2].rewards, 3, 8);
        Assert.Equal(2, taps[2].acc_tips_state);
        // wheel_term is parsed into six down/up ranges, from 1–10 up to 201–500, which
        // GetWheelIndex then searches.
        Assert.Equal(new[] { (1, 10), (11, 30), (31, 60), (61, 100), (101, 200), (201, 500) },
            Game.GetGameData().wheel_term.Select(w => (w.downValue, w.upValue)));
    }

    [Fact]
    public void SameColorGroupHoldsOnlyOrthogonallyJoinedCells()
    {
        Launch();
        Star[,] stars = Game.StarList;
        foreach (Star star in stars)
        {
            // A two-colour checkerboard leaves no edge neighbour with the same colour, so a cell's
            // group is only that cell.
            star.color = (star.row + star.col) % 2;
        }
        Assert.False(Game.IsHaveSameColor());
        Assert.Equal(new[] { stars[4, 4] }, StarDataManager.GetInstance().getBlocksInSameColor(stars[4, 4]));

        // One matching pair in the bottom-right corner is enough for IsHaveSameColor.
        stars[9, 8].color = stars[9, 9].color;
        Assert.True(Game.IsHaveSameColor());

        // (3,2) touches (2,1) only at a corner, so it stays out of the group. (0,0), (1,0), (2,0)
        // and (2,1) join through shared edges.
        foreach (Star star in new[] { stars[0, 0], stars[1, 0], stars[2, 0], stars[2, 1], stars[3, 2] })
        {
            star.color = 2;
        }
        List<Star> group = StarDataManager.GetInstance().getBlocksInSameColor(stars[1, 0]);
        Assert.Equal(new[] { (0, 0), (1, 0), (2, 0), (2, 1) }, group.Select(s => (s.row, s.col)).OrderBy(p => p));
    }
}
