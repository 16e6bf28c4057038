using System.Collections.Generic;

public partial class CubeInitTemplate
{
    public string key;
    public int minNum;
    public int maxNum;
    public string Weight;
    public string cubeKeys;

    public static List<CubeInitTemplate> Lis(params object[] keys)
    {
        Dic();

        string str = "";
        foreach (var key in keys)
        {
            str += key.ToString() + ":";
        }

        List<CubeInitTemplate> list = new List<CubeInitTemplate>();

        foreach (KeyValuePair<string, CubeInitTemplate> pair in msData)
        {
            if ((pair.Key + ":").StartsWith(str))
            {
                list.Add(pair.Value);
            }
        }

        return list;
    }
}
