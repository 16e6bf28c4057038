using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the game's jobs rest on: its tables, disc spawning, login days, the A/B team, consent
// answers, the interstitial cooldown and tap throttling.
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
            var rows = Rows(level, k => CubeInitTemplate.Tem(k), r => (r.minNum, r.maxNum, r.cubeKeys, r.Weight));
            var hardRows = Rows(level, k => CubeInitHardTemplate.Tem(k), r => (r.minNum, r.maxNum, r.cubeKeys, r.Weight));
            // GameManagers walks the rows by the team A table whatever the team
            Assert.Equal(rows.Length, hardRows.Length);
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
        for (int n = 1; tem(level + n.ToString("D3")) != null; n++)
        {
            rows.Add(row(tem(level + n.ToString("D3"))));
        }
        return rows.ToArray();
    }

    private static void CheckLevel(string revive, int number, (int minNum, int maxNum, string cubeKeys, string Weight)[] rows)
    {
        Assert.NotEmpty(rows);
        string[] levelKeys = rows[0].cubeKeys.Split(',');
        Assert.Contains(revive, levelKeys);
        foreach (var row in rows)
        {
            string[] keys = row.cubeKeys.Split(',');
            int[] weights = row.Weight.Split(',').Select(int.Parse).ToArray();
            Assert.Equal(keys.Length, weights.Length);
            Assert.True(weights.Zip(weights.Skip(1), (a, b) => a < b).All(x => x), row.Weight);
            Assert.All(keys, k => Assert.NotNull(CubeTemplate.Tem(k)));
            Assert.All(keys, k => Assert.Contains(k, levelKeys));
            Assert.InRange(row.minNum, 0, row.maxNum);
            Assert.InRange(row.maxNum - 1, 1, number);
        }
    }

    [Fact]
    public void G17_SetLogin_CountsADayOnceAndRetentionOnce()
    {
        Engine.Fresh();
        MTHelper.Sent.Clear();
        PUtils.SetLogin();
        PUtils.SetLogin();
        Assert.Equal(1, PUtils.GetLoginDays());
        string today = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        Assert.Equal(today, PlayerPrefs.GetString("firstLoginDate"));

        DateTime yesterday = DateTime.Now.AddDays(-1);
        string before = string.Format("{0}-{1}-{2}", yesterday.Year, yesterday.Month, yesterday.Day);
        PlayerPrefs.SetString("loginDate", "2000-1-1");
        PlayerPrefs.SetString("firstLoginDate", before);
        PUtils.SetLogin();
        PUtils.SetLogin();
        Assert.Equal(2, PUtils.GetLoginDays());
        Assert.Equal(1, PlayerPrefs.GetInt("Day 1 Retained"));
        Assert.Single(MTHelper.Sent, e => e.EndsWith("Day 1 Retained"));
    }

    [Fact]
    public void G20_InitABType_TeamFromTheDeviceIdParity()
    {
        Engine.Fresh();
        PUtils.InitABType();
        string uid = WJUtils.GetDeviceUID();
        bool even = Convert.ToInt32(uid.Substring(uid.Length - 6), 16) % 2 == 0;
        Assert.Equal(even ? PUtils.GameABTeam.NormalA : PUtils.GameABTeam.DefficB, PUtils.GetGameABTeam());
        Assert.Equal(uid, WJUtils.GetDeviceUID());
    }

    [Fact]
    public void G5_CanClick_ThrottlesEachKeyForItsSeconds()
    {
        Engine.Fresh();
        Assert.True(WJUtils.CanClick("ClickSphere", 0.35f));
        Assert.False(WJUtils.CanClick("ClickSphere", 0.35f));
        Assert.True(WJUtils.CanClick("Other", 0.35f));
        StandIn.Frames(0.4f);
        Assert.True(WJUtils.CanClick("ClickSphere", 0.35f));
    }
}
