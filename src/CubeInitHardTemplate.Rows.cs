/// <summary>
/// 砝码生成模板 (team B), the rows: the same keys and discs as CubeInitTemplate's, from the hard
/// cards' revive discs, with fewer discs a band.
/// </summary>
public partial class CubeInitHardTemplate
{
    protected static bool msIsInit = false;

    public static System.Collections.Generic.Dictionary<string, CubeInitHardTemplate> Dic()
    {
        if (!msIsInit)
        {
            msIsInit = true;
            msData = new System.Collections.Generic.Dictionary<string, CubeInitHardTemplate>();
            for (int level = 1; level <= 100; level++)
            {
                int maxNum = level <= 20 ? 5 : 4;
                CubeInitTemplate.LevelRows(level, GameCardHardTemplate.Tem(string.Format("Card{0:D3}", level)).revive, (key, cubeKeys, weight) =>
                    msData.Add(key, new CubeInitHardTemplate { key = key, minNum = 1, maxNum = maxNum, cubeKeys = cubeKeys, Weight = weight }));
            }
        }
        return msData;
    }

    public static CubeInitHardTemplate Tem(params object[] keys)
    {
        Dic();
        CubeInitHardTemplate result;
        return msData.TryGetValue(TemplateKey.Join(keys), out result) ? result : null;
    }
}
