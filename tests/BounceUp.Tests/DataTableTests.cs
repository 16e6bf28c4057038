/*
 * Checks the data tables after a fresh engine start: the two card tables, the map and remark
 * tables, and the obstacle colour asset. Each test calls Engine.Fresh first, so it starts from a
 * new data folder. Rows are compared across the Tem, Dic and Lis accessors, which shows that all
 * three hand back the same row objects rather than copies.
 */
using UnityEngine;
using Xunit;

public class DataTableTests
{
    [Fact]
    public void C17_GameCardTemplate_BonusRowsAndLookups()
    {
        Engine.Fresh();
        Assert.Equal(1, GameCardTemplate.Tem("Card007").bonus);
        Assert.Equal(0, GameCardTemplate.Tem("Card008").bonus);
        Assert.Same(GameCardTemplate.Tem("Card007"), GameCardTemplate.Dic()["Card007"]);
        // Lis given a key returns a one-row list, and that row is the very same object Tem
        // returns.
        Assert.Same(GameCardTemplate.Tem("Card007"), Assert.Single(GameCardTemplate.Lis("Card007")));
        Assert.Equal(101, GameCardTemplate.Lis().Count);
        Assert.Null(GameCardTemplate.Tem("Card101"));
    }

    [Fact]
    public void C17_GameCardHardTemplate_SameKeysOwnRows()
    {
        Engine.Fresh();
        // Assert.Equal compares the two key sequences in order, so both tables must list the same
        // keys in the same order.
        Assert.Equal(GameCardTemplate.Dic().Keys, GameCardHardTemplate.Dic().Keys);
        Assert.Equal(1, GameCardHardTemplate.Tem("Card100").bonus);
        // Keys are matched whole: Card007 split into two parts finds nothing, for Lis and for Tem
        // alike.
        Assert.Empty(GameCardHardTemplate.Lis("Card", "007"));
        Assert.Null(GameCardHardTemplate.Tem("Card", "007"));
    }

    [Fact]
    public void C17_MapTemplate_RemarkKeysNameTheRemarkBands()
    {
        Engine.Fresh();
        MapTemplate level1 = MapTemplate.Tem(1001);
        Assert.Equal("Level 1", level1.MapName);
        Assert.True(level1.LineOne < level1.LineTwo && level1.LineTwo < level1.LineThree);
        Assert.Equal(20, MapTemplate.Lis().Count);
        foreach (string key in level1.RemarkKey.Split(','))
            Assert.NotNull(RemarkTemplate.Tem(key));
        Assert.Equal(13, RemarkTemplate.Lis().Count);
        Assert.Equal("@1005", RemarkTemplate.Tem("1001").StringTempKey);
        // The remark bands chain together: row 1001 ends exactly where row 1002 starts.
        Assert.Equal(RemarkTemplate.Tem("1001").EndGarde, RemarkTemplate.Tem("1002").StartGarde);
        // Exactly one band holds 0.93. Each band includes its start and excludes its end.
        Assert.Single(RemarkTemplate.Lis(), r => r.StartGarde <= 0.93f && 0.93f < r.EndGarde);
        Assert.Null(MapTemplate.Tem("1021"));
    }

    [Fact]
    public void C17_ObstacleConfig_ColoursItsMaterialsWhenEnabled()
    {
        Engine.Fresh();
        var red = new Material(Shader.Find("Standard"));
        var asset = ScriptableObject.CreateInstance<ObstacleConfig>();
        asset.m_ObstacleMaterial = new[] { new ObstacleConfig.Obstacle { m_Type = ObstacleConfig.ColorType.Red, m_Color = Color.red, m_Material = new[] { red } } };
        // The material is still white at this point, so any colour it has later comes from the
        // config.
        Assert.Equal(Color.white, red.color);

        // A loaded asset is enabled with its fields in place, as an instantiated copy is.
        ObstacleConfig config = Object.Instantiate(asset);
        // Instantiating enables the copy, which paints each listed material with its entry's
        // colour.
        Assert.Equal(Color.red, red.color);
        Assert.Same(red, config.GetMaterial(ObstacleConfig.ColorType.Red)[0]);
        Assert.Equal(Color.red, config.GetColor(ObstacleConfig.ColorType.Red));
        // A colour type with no entry gives null materials and white.
        Assert.Null(config.GetMaterial(ObstacleConfig.ColorType.Blue));
        Assert.Equal(Color.white, config.GetColor(ObstacleConfig.ColorType.Blue));
    }
}
