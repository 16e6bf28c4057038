/*
 * Collects the CubeInitTemplate entries from msData whose colon-joined key starts with the given
 * key parts.
 */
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

        string findKey = "";
        foreach (var key in keys)
        {
            findKey += key.ToString() + ":";
        }

        List<CubeInitTemplate> list = new List<CubeInitTemplate>();

        foreach (KeyValuePair<string, CubeInitTemplate> pair in msData)
        {
            // Both sides end in a colon so only whole parts match: keys (3, 5) give "3:5:", which
            // matches "3:5" but not "3:50". No keys give "", which matches every entry.
            if ((pair.Key + ":").StartsWith(findKey))
            {
                list.Add(pair.Value);
            }
        }

        return list;
    }
}
