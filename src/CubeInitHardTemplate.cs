/*
 * Returns entries of the shared static msData whose keys begin with the given parts joined by
 * colons, calling Dic() first.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CubeInitHardTemplate
{
	public string key;
	public int minNum;
	public int maxNum;
	public string Weight;
	public string cubeKeys;
	//---------------------
	protected static Dictionary<string, CubeInitHardTemplate> msData;

	public static List<CubeInitHardTemplate> Lis(params object[] keys)
	{
		Dic();
		string prefix = "";
		foreach (object part in keys)
		{
			prefix = prefix + part.ToString() + ":";
		}
		List<CubeInitHardTemplate> result = new List<CubeInitHardTemplate>();
		foreach (KeyValuePair<string, CubeInitHardTemplate> entry in msData)
		{
			// The trailing colon makes Lis("a") match keys "a" and "a:b" but not "ab"; with no
			// arguments, every entry matches.
			if ((entry.Key.ToString() + ":").StartsWith(prefix))
			{
				result.Add(entry.Value);
			}
		}
		return result;
	}
}
