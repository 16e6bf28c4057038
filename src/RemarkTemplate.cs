/*
 * Holds a fixed table of thirteen entries, keys "1001" to "1013", each pairing a float range with
 * a string key; it is built in code on first use and kept in a static dictionary. Dic fills the
 * table once, Tem looks up one exact key built from its arguments joined with ":", and Lis returns
 * entries whose key starts with those whole segments. Both lookups call Dic first, and every
 * caller shares the same entry objects.
 */
using System.Collections.Generic;
using System.Text;

public class RemarkTemplate
{
	/// <summary>
	/// Unique dictionary key of the entry; Dic.Add would throw on a repeated one.
	/// </summary>
	public string key;
	/// <summary>
	/// Each entry's EndGarde equals the next entry's StartGarde, so the ranges run without gaps
	/// from 0 up to 100, for example 0.3 ends 1001 and starts 1002. Nothing here decides which side
	/// a shared boundary belongs to.
	/// </summary>
	public float StartGarde;
	public float EndGarde;
	/// <summary>
	/// Stored as given, with its leading "@"; this class does not resolve it.
	/// </summary>
	public string StringTempKey;
	#region 静态方法
	/// <summary>
	/// Prefix search with whole-segment matching: Lis("1001") builds "1001:" and matches only key
	/// "1001", while Lis() matches all thirteen entries.
	/// </summary>
	public static List<RemarkTemplate> Lis(params object[] keys)
	{
		Dic();
		string ke = "";
		foreach (var item in keys)
		{
			ke = ke + item.ToString() + ":";
		}
		List<RemarkTemplate> arr = new List<RemarkTemplate>();
		foreach (var item in msData)
		{
			// The ":" added to the key stops partial matches, so "100:" matches nothing here.
			if ((item.Key + ":").StartsWith(ke))
			{
				arr.Add(item.Value);
			}
		}
		return arr;
	}

	/// <summary>
	/// Fills the table once and returns the live shared dictionary each time.
	/// </summary>
	public static Dictionary<string, RemarkTemplate> Dic()
	{
		if (!msIsInit)
		{
			// Set before the entries are added, so a later call never refills the table.
			msIsInit = true;
			RemarkTemplate template = new RemarkTemplate();
			template.key = "1001";
			// The first range starts at 0, so the ranges cover every value from 0 to 100.
			template.StartGarde = 0;
			template.EndGarde = 0.3f;
			template.StringTempKey = "@1005";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1002";
			template.StartGarde = 0.3f;
			template.EndGarde = 0.45f;
			template.StringTempKey = "@1006";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1003";
			template.StartGarde = 0.45f;
			template.EndGarde = 0.7f;
			template.StringTempKey = "@1007";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1004";
			template.StartGarde = 0.7f;
			template.EndGarde = 0.72f;
			template.StringTempKey = "@1008";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1005";
			template.StartGarde = 0.72f;
			template.EndGarde = 0.75f;
			template.StringTempKey = "@1009";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1006";
			template.StartGarde = 0.75f;
			template.EndGarde = 0.8f;
			template.StringTempKey = "@1010";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1007";
			template.StartGarde = 0.8f;
			template.EndGarde = 0.83f;
			template.StringTempKey = "@1011";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1008";
			template.StartGarde = 0.83f;
			template.EndGarde = 0.85f;
			template.StringTempKey = "@1012";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1009";
			template.StartGarde = 0.85f;
			template.EndGarde = 0.9f;
			template.StringTempKey = "@1013";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1010";
			template.StartGarde = 0.9f;
			template.EndGarde = 0.92f;
			template.StringTempKey = "@1014";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1011";
			template.StartGarde = 0.92f;
			template.EndGarde = 0.98f;
			template.StringTempKey = "@1015";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1012";
			template.StartGarde = 0.98f;
			template.EndGarde = 1;
			template.StringTempKey = "@1016";
			msData.Add(template.key, template);
			template = new RemarkTemplate();
			template.key = "1013";
			template.StartGarde = 1;
			// The top range runs from 1 to 100, far wider than the steps below it.
			template.EndGarde = 100;
			template.StringTempKey = "@1019";
			msData.Add(template.key, template);
		}
		return msData;
	}

	/// <summary>
	/// Exact lookup; returns null for an unknown key such as "1014" and throws when called with no
	/// arguments.
	/// </summary>
	public static RemarkTemplate Tem(params object[] keys)
	{
		Dic();
		StringBuilder builder = new StringBuilder(keys[0].ToString());
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				builder.Append(":").Append(keys[i].ToString());
			}
		}
		RemarkTemplate _ret;
		// The missing-key case goes to the null return instead of throwing.
		if (msData.TryGetValue(builder.ToString(), out _ret))
		{
			return _ret;
		}
		else
		{
			return null;
		}
	}

	#endregion
	#region 内部数据
	/// <summary>
	/// Shared across all callers; its contents come only from Dic.
	/// </summary>
	protected static Dictionary<string, RemarkTemplate> msData = new Dictionary<string, RemarkTemplate>();
	/// <summary>
	/// True after the first Dic call, and never reset here.
	/// </summary>
	protected static bool msIsInit = false;
	#endregion

}
