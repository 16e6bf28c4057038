/*
 * Holds a fixed table of twenty map entries, keys "1001" to "1020", built in code on first use and
 * kept in a static dictionary shared by all callers. Dic fills the table once and returns it. Tem
 * joins its arguments with ":" into one key for an exact lookup, and Lis returns every entry whose
 * key begins with the joined arguments. Both Tem and Lis call Dic first, so callers need no set-up
 * step. Callers receive the shared entry objects and the live dictionary, so any change they make
 * is seen by every later lookup.
 */
using System.Collections.Generic;
using System.Text;

public class MapTemplate
{
	/// <summary>
	/// Dictionary key of the entry, also stored on the object itself; Dic registers each entry
	/// under this value, so it must be unique.
	/// </summary>
	public string key;
	public string MapName;
	public string MapConfigName;
	/// <summary>
	/// The three values rise within every entry: 0.7/0.8/0.9 for keys 1001-1005, 0.72/0.8/0.92 for
	/// 1006-1010 and 0.75/0.85/0.95 for 1011-1020.
	/// </summary>
	public float LineOne;
	public float LineTwo;
	public float LineThree;
	/// <summary>
	/// Four icon names per entry, built as the map's config name plus a "_Grade_0" to "_Grade_3"
	/// suffix.
	/// </summary>
	public string GardeIconZero;
	public string GardeIconOne;
	public string GardeIconTwo;
	public string GardeIconThree;
	/// <summary>
	/// Comma-separated list that in every entry holds the same thirteen keys, 1001 to 1013, which
	/// are the keys RemarkTemplate.Dic registers; it is stored as one string, not parsed here.
	/// </summary>
	public string RemarkKey;
	#region 静态方法
	/// <summary>
	/// Returns all entries whose key starts with the given segments, in the dictionary's
	/// enumeration order, or an empty list if none match; a null argument throws when ToString is
	/// called on it.
	/// </summary>
	public static List<MapTemplate> Lis(params object[] keys)
	{
		// Makes sure the table is filled; without this, a Lis call made before any other lookup
		// would scan an empty dictionary.
		Dic();
		string ke = "";
		foreach (var item in keys)
		{
			// Each segment gets a trailing ":", so Lis("1001") builds "1001:" and Lis() builds "",
			// which matches every entry.
			ke = ke + item.ToString() + ":";
		}
		List<MapTemplate> arr = new List<MapTemplate>();
		foreach (var item in msData)
		{
			// A ":" is also added to the key, so only whole segments match: "1001:" starts with
			// "1001:", but Lis("100") builds "100:", which matches no key. Keys here contain no
			// ":", so a single argument yields at most one entry and two or more yield none.
			if ((item.Key + ":").StartsWith(ke))
			{
				arr.Add(item.Value);
			}
		}
		return arr;
	}

	/// <summary>
	/// Fills the table on the first call and returns the same static dictionary each time; callers
	/// get the live object, not a copy.
	/// </summary>
	public static Dictionary<string, MapTemplate> Dic()
	{
		if (!msIsInit)
		{
			// The flag is set before any entry is added, so later calls never run this block
			// again, even if it stopped partway.
			msIsInit = true;
			// A single variable is reused: each entry is configured, added, then replaced by a new
			// object, so fields set on one entry never carry over to the next.
			MapTemplate template = new MapTemplate();
			template.key = "1001";
			template.MapName = "Level 1";
			template.MapConfigName = "Map_01";
			template.LineOne = 0.7f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.9f;
			template.GardeIconZero = "Map_01_Grade_0";
			template.GardeIconOne = "Map_01_Grade_1";
			template.GardeIconTwo = "Map_01_Grade_2";
			template.GardeIconThree = "Map_01_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			// Dictionary.Add throws on a key that already exists, so a repeated key in this list
			// would stop the fill at that entry.
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1002";
			template.MapName = "Level 2";
			template.MapConfigName = "Map_02";
			template.LineOne = 0.7f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.9f;
			template.GardeIconZero = "Map_02_Grade_0";
			template.GardeIconOne = "Map_02_Grade_1";
			template.GardeIconTwo = "Map_02_Grade_2";
			template.GardeIconThree = "Map_02_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1003";
			template.MapName = "Level 3";
			template.MapConfigName = "Map_03";
			template.LineOne = 0.7f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.9f;
			template.GardeIconZero = "Map_03_Grade_0";
			template.GardeIconOne = "Map_03_Grade_1";
			template.GardeIconTwo = "Map_03_Grade_2";
			template.GardeIconThree = "Map_03_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1004";
			template.MapName = "Level 4";
			template.MapConfigName = "Map_04";
			template.LineOne = 0.7f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.9f;
			template.GardeIconZero = "Map_04_Grade_0";
			template.GardeIconOne = "Map_04_Grade_1";
			template.GardeIconTwo = "Map_04_Grade_2";
			template.GardeIconThree = "Map_04_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1005";
			template.MapName = "Level 5";
			template.MapConfigName = "Map_05";
			template.LineOne = 0.7f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.9f;
			template.GardeIconZero = "Map_05_Grade_0";
			template.GardeIconOne = "Map_05_Grade_1";
			template.GardeIconTwo = "Map_05_Grade_2";
			template.GardeIconThree = "Map_05_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			// From this entry through 1010 the first and third values move up to 0.72 and 0.92,
			// while the middle one stays at 0.8.
			template = new MapTemplate();
			template.key = "1006";
			template.MapName = "Level 6";
			template.MapConfigName = "Map_06";
			template.LineOne = 0.72f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.92f;
			template.GardeIconZero = "Map_06_Grade_0";
			template.GardeIconOne = "Map_06_Grade_1";
			template.GardeIconTwo = "Map_06_Grade_2";
			template.GardeIconThree = "Map_06_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1007";
			template.MapName = "Level 7";
			template.MapConfigName = "Map_07";
			template.LineOne = 0.72f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.92f;
			template.GardeIconZero = "Map_07_Grade_0";
			template.GardeIconOne = "Map_07_Grade_1";
			template.GardeIconTwo = "Map_07_Grade_2";
			template.GardeIconThree = "Map_07_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1008";
			template.MapName = "Level 8";
			template.MapConfigName = "Map_08";
			template.LineOne = 0.72f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.92f;
			template.GardeIconZero = "Map_08_Grade_0";
			template.GardeIconOne = "Map_08_Grade_1";
			template.GardeIconTwo = "Map_08_Grade_2";
			template.GardeIconThree = "Map_08_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1009";
			template.MapName = "Level 9";
			template.MapConfigName = "Map_09";
			template.LineOne = 0.72f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.92f;
			template.GardeIconZero = "Map_09_Grade_0";
			template.GardeIconOne = "Map_09_Grade_1";
			template.GardeIconTwo = "Map_09_Grade_2";
			template.GardeIconThree = "Map_09_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1010";
			template.MapName = "Level 10";
			template.MapConfigName = "Map_10";
			template.LineOne = 0.72f;
			template.LineTwo = 0.8f;
			template.LineThree = 0.92f;
			template.GardeIconZero = "Map_10_Grade_0";
			template.GardeIconOne = "Map_10_Grade_1";
			template.GardeIconTwo = "Map_10_Grade_2";
			template.GardeIconThree = "Map_10_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			// From this entry through 1020 all three values rise, to 0.75, 0.85 and 0.95.
			template = new MapTemplate();
			template.key = "1011";
			template.MapName = "Level 11";
			template.MapConfigName = "Map_11";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_11_Grade_0";
			template.GardeIconOne = "Map_11_Grade_1";
			template.GardeIconTwo = "Map_11_Grade_2";
			template.GardeIconThree = "Map_11_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1012";
			template.MapName = "Level 12";
			template.MapConfigName = "Map_12";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_12_Grade_0";
			template.GardeIconOne = "Map_12_Grade_1";
			template.GardeIconTwo = "Map_12_Grade_2";
			template.GardeIconThree = "Map_12_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1013";
			template.MapName = "Level 13";
			template.MapConfigName = "Map_13";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_13_Grade_0";
			template.GardeIconOne = "Map_13_Grade_1";
			template.GardeIconTwo = "Map_13_Grade_2";
			template.GardeIconThree = "Map_13_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1014";
			template.MapName = "Level 14";
			template.MapConfigName = "Map_14";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_14_Grade_0";
			template.GardeIconOne = "Map_14_Grade_1";
			template.GardeIconTwo = "Map_14_Grade_2";
			template.GardeIconThree = "Map_14_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1015";
			template.MapName = "Level 15";
			template.MapConfigName = "Map_15";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_15_Grade_0";
			template.GardeIconOne = "Map_15_Grade_1";
			template.GardeIconTwo = "Map_15_Grade_2";
			template.GardeIconThree = "Map_15_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1016";
			template.MapName = "Level 16";
			template.MapConfigName = "Map_16";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_16_Grade_0";
			template.GardeIconOne = "Map_16_Grade_1";
			template.GardeIconTwo = "Map_16_Grade_2";
			template.GardeIconThree = "Map_16_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1017";
			template.MapName = "Level 17";
			template.MapConfigName = "Map_17";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_17_Grade_0";
			template.GardeIconOne = "Map_17_Grade_1";
			template.GardeIconTwo = "Map_17_Grade_2";
			template.GardeIconThree = "Map_17_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1018";
			template.MapName = "Level 18";
			template.MapConfigName = "Map_18";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_18_Grade_0";
			template.GardeIconOne = "Map_18_Grade_1";
			template.GardeIconTwo = "Map_18_Grade_2";
			template.GardeIconThree = "Map_18_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1019";
			template.MapName = "Level 19";
			template.MapConfigName = "Map_19";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_19_Grade_0";
			template.GardeIconOne = "Map_19_Grade_1";
			template.GardeIconTwo = "Map_19_Grade_2";
			template.GardeIconThree = "Map_19_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
			template = new MapTemplate();
			template.key = "1020";
			template.MapName = "Level 20";
			template.MapConfigName = "Map_20";
			template.LineOne = 0.75f;
			template.LineTwo = 0.85f;
			template.LineThree = 0.95f;
			template.GardeIconZero = "Map_20_Grade_0";
			template.GardeIconOne = "Map_20_Grade_1";
			template.GardeIconTwo = "Map_20_Grade_2";
			template.GardeIconThree = "Map_20_Grade_3";
			template.RemarkKey = "1001,1002,1003,1004,1005,1006,1007,1008,1009,1010,1011,1012,1013";
			msData.Add(template.key, template);
		}
		// Returned after every call, so a second call hands back the same twenty entries without
		// rebuilding them.
		return msData;
	}

	/// <summary>
	/// Looks up one entry by exact key, built from the arguments joined with ":"; returns null when
	/// no key matches. Arguments go through ToString, so Tem(1001) and Tem("1001") find the same
	/// entry.
	/// </summary>
	public static MapTemplate Tem(params object[] keys)
	{
		Dic();
		// The first argument seeds the key; calling with no arguments throws
		// IndexOutOfRangeException, and a null argument throws on ToString.
		StringBuilder builder = new StringBuilder(keys[0].ToString());
		if (keys.Length > 1)
		{
			// Later arguments are appended with ":" between them, so Tem("1001", 2) looks up
			// "1001:2", which is not among the twenty keys and returns null.
			for (int i = 1; i < keys.Length; i++)
			{
				builder.Append(":").Append(keys[i].ToString());
			}
		}
		MapTemplate _ret;
		// TryGetValue avoids the exception an indexer would raise for a missing key, so an unknown
		// key leads to the null branch.
		if (msData.TryGetValue(builder.ToString(), out _ret))
		{
			return _ret;
		}
		else
		{
			// Callers must check for null, because any key outside "1001"-"1020" ends here.
			return null;
		}
	}

	#endregion
	#region 内部数据
	/// <summary>
	/// Shared by every caller for the life of the program; Dic fills it and both lookups read it.
	/// </summary>
	protected static Dictionary<string, MapTemplate> msData = new Dictionary<string, MapTemplate>();
	/// <summary>
	/// Guards the one-time fill in Dic; it stays true once set.
	/// </summary>
	protected static bool msIsInit = false;
	#endregion

}
