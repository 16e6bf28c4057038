using System;
using System.Collections.Generic;

/// <summary>
/// 砝码生成模板 (team A), the rows: "{level}{n:D3}", three a level for levels 1 to 100, one for
/// each column of discs in turn. A row draws from minNum to maxNum - 1 discs a band (at most the
/// card's number, 4) and picks each from cubeKeys by the cumulative Weight. Every row of a level
/// lists the same keys, its card's revive disc among them, so the first row names all the discs
/// the level's pool needs.
/// </summary>
public partial class CubeInitTemplate
{
    protected static Dictionary<string, CubeInitTemplate> msData = new Dictionary<string, CubeInitTemplate>();
    protected static bool msIsInit = false;

    public static Dictionary<string, CubeInitTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            for (int level = 1; level <= 100; level++)
            {
                int minNum = level <= 20 ? 2 : 1;
                LevelRows(level, GameCardTemplate.Tem(string.Format("Card{0:D3}", level)).revive, (key, cubeKeys, weight) =>
                    msData.Add(key, new CubeInitTemplate { key = key, minNum = minNum, maxNum = 5, cubeKeys = cubeKeys, Weight = weight }));
            }
        }
        return msData;
    }

    public static CubeInitTemplate Tem(params object[] keys)
    {
        Dic();
        CubeInitTemplate result;
        return msData.TryGetValue(TemplateKey.Join(keys), out result) ? result : null;
    }

    /// <summary>
    /// Gives a level's rows as (key, cubeKeys, Weight). A revive disc CubeNNN brings the two discs
    /// before it; the bonus revive Cube004 brings Cube001 to Cube004. Row n favours the n-th disc,
    /// and the bouncing Cube004 always counts double.
    /// </summary>
    public static void LevelRows(int level, string revive, Action<string, string, string> row)
    {
        int last = int.Parse(revive.Substring(4));
        int first = revive == "Cube004" ? 1 : last - 2;
        string cubeKeys = "";
        for (int i = first; i <= last; i++)
        {
            cubeKeys += (i > first ? "," : "") + string.Format("Cube{0:D3}", i);
        }
        for (int n = 1; n <= 3; n++)
        {
            string weight = "";
            int sum = 0;
            for (int i = first; i <= last; i++)
            {
                sum += (i - first + 1 == n || i == 4) ? 50 : 25;
                weight += (i > first ? "," : "") + sum;
            }
            row(level.ToString() + string.Format("{0:D3}", n), cubeKeys, weight);
        }
    }
}
