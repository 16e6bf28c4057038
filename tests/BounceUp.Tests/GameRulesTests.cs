/*
 * Each test starts a fresh engine and calls game code directly. The calls cover table lookups for
 * every level, GameManagers' disc-key and height helpers, the Gdpr consent reads over PlayerPrefs,
 * and Common's interstitial gate. Interstitials are counted through WJUtils.onInterstitialStart.
 * The table test finds each level's spawn rows by building keys from the level number and a row
 * index until a lookup misses.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the game's jobs rest on: its tables, disc spawning, consent answers and the interstitial cooldown.
public class GameRulesTests
{
    [Fact]
    public void G6_TablesAgree_EveryLevelSpawnsKnownDiscsWithWholeWeights()
    {
        Engine.Fresh();
        for (int level = 1; level <= 100; level++)
        {
            GameCardTemplate card = GameCardTemplate.Tem(string.Format("Card{0:D3}", level));
            GameCardHardTemplate hard = GameCardHardTemplate.Tem(string.Format("Card{0:D3}", level));
            // Both team tables are read into the same tuple shape, so one check serves both.
            var rows = Rows(level, k => CubeInitTemplate.Tem(k), r => (r.minNum, r.maxNum, r.cubeKeys, r.Weight));
            var hardRows = Rows(level, k => CubeInitHardTemplate.Tem(k), r => (r.minNum, r.maxNum, r.cubeKeys, r.Weight));
            // GameManagers walks the rows by the team A table whatever the team
            Assert.Equal(rows.Length, hardRows.Length);
            // The revive key and the disc number come from each team's own card row.
            CheckLevel(card.revive, card.number, rows);
            CheckLevel(hard.revive, hard.number, hardRows);
        }
        Assert.True(CubeTemplate.Tem("Cube004").bounce);
        Assert.False(CubeTemplate.Tem("Cube003").bounce);
        Assert.Null(CubeTemplate.Tem("Cube099"));
    }

    private static (int minNum, int maxNum, string cubeKeys, string Weight)[] Rows<T>(int level, Func<string, T> tem, Func<T, (int, int, string, string)> row) where T : class
    {
        var rows = new System.Collections.Generic.List<(int, int, string, string)>();
        // Keys are the level followed by a three-digit index; for example, level 7 row 2 is 7002.
        // The first missing index ends the list, so rows after a gap are never read.
        for (int n = 1; tem(level + n.ToString("D3")) != null; n++)
        {
            rows.Add(row(tem(level + n.ToString("D3"))));
        }
        return rows.ToArray();
    }

    private static void CheckLevel(string revive, int number, (int minNum, int maxNum, string cubeKeys, string Weight)[] rows)
    {
        Assert.NotEmpty(rows);
        // The first row's disc keys form the level's full set; the revive disc and every row's
        // keys must be among them.
        string[] levelKeys = rows[0].cubeKeys.Split(',');
        Assert.Contains(revive, levelKeys);
        foreach (var row in rows)
        {
            string[] keys = row.cubeKeys.Split(',');
            int[] weights = row.Weight.Split(',').Select(int.Parse).ToArray();
            Assert.Equal(keys.Length, weights.Length);
            // Weights are cumulative and must rise strictly, as in 30,70,100.
            Assert.True(weights.Zip(weights.Skip(1), (a, b) => a < b).All(x => x), row.Weight);
            Assert.All(keys, k => Assert.NotNull(CubeTemplate.Tem(k)));
            Assert.All(keys, k => Assert.Contains(k, levelKeys));
            // minNum lies in 0..maxNum, and maxNum lies between 2 and number + 1.
            Assert.InRange(row.minNum, 0, row.maxNum);
            Assert.InRange(row.maxNum - 1, 1, number);
        }
    }

    [Fact]
    public void G6_DiscRules_KeyByCumulativeWeightAndHeightByBand()
    {
        Engine.Fresh();
        GameManagers manager = new GameObject("GameManagers").AddComponent<GameManagers>();
        for (int i = 0; i < 50; i++)
        {
            // Each of the 50 draws must pick Cube001 when the first cumulative weight is 99 of
            // 100, and Cube002 when it is -1.
            Assert.Equal("Cube001", manager.GetRamdomCubeKey("Cube001,Cube002", "99,100"));
            Assert.Equal("Cube002", manager.GetRamdomCubeKey("Cube001,Cube002", "-1,100"));
        }
        // band 3 of height 10 starts at 20; the disc in place 2 sits 2 x 2.5 above it
        Assert.Equal(25f, manager.GetCubePositionY(3, 10f, 2, 2.5f));
    }

    [Fact]
    public void G3_Gdpr_UnsetMeansConsentAndOnlyLaunchMarksEu()
    {
        Engine.Fresh();
        // With nothing saved, the player is not counted as EU and every consent reads as given.
        Assert.False(Gdpr.IsEu());
        Assert.True(Gdpr.GetChoose(Gdpr.ADVERTISING));
        Assert.True(Gdpr.MTIsOpen());
        // A saved 1 means refused, and refusing analytics also turns MT off.
        PlayerPrefs.SetInt(Gdpr.ANALYTICS, 1);
        Assert.False(Gdpr.GetChoose(Gdpr.ANALYTICS));
        Assert.False(Gdpr.MTIsOpen());
        // Showing the launch dialog, called here with null callbacks, is what marks the player as
        // EU.
        Gdpr.ShowOnAppLaunch(null, null);
        Assert.True(Gdpr.IsEu());
    }

    [Fact]
    public void G10_ShowChartBoostTime_CooldownOnlyWithFullConsent()
    {
        Engine.Fresh();
        int shown = 0;
        Action count = () => shown++;
        WJUtils.onInterstitialStart += count;
        try
        {
            // Puts the last show just past the cooldown, so the first call is allowed.
            Common.s_preShowChartBoost = Time.realtimeSinceStartup - Common.ChartBoostCoolDown - 1;
            Common.ShowChartBoostTime(true, true, WJUtils.ChartboostLocation.LevelComplete, 2);
            // A second call straight after falls inside the cooldown: nothing shows and the
            // recorded type stays 2.
            Common.ShowChartBoostTime(true, true, WJUtils.ChartboostLocation.HomeScreen, 4);
            Assert.Equal(1, shown);
            Assert.Equal(2, Common.s_preAdsType);
            // With advertising consent refused, the cooldown no longer applies and the same call
            // shows again.
            PlayerPrefs.SetInt(Gdpr.ADVERTISING, 1);
            Common.ShowChartBoostTime(true, true, WJUtils.ChartboostLocation.HomeScreen, 4);
            Assert.Equal(2, shown);
        }
        finally
        {
            // Unsubscribing in finally keeps the counter from reaching other tests.
            WJUtils.onInterstitialStart -= count;
        }
    }
}
