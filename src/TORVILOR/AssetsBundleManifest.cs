/*
 * Loads the download manifest from its JSON text into a dictionary keyed by each bundle's path
 * relative to persistentDataPath. Each entry keeps the MD5 of the unpacked file and the size of
 * the downloaded file. Serialize replaces the whole dictionary rather than merging into it, so
 * entries from an earlier text are dropped.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace TORVILOR
{
	/// <summary>
	/// 资源清单，文本为JSON：{ "AssetsBundle/ui.bundle": { "hash": "md5小写十六进制", "size": 1234 }, ... }
	/// hash是最终文件（解压后）的MD5，size是要下载的文件大小
	/// </summary>
	public class AssetsBundleManifest
	{
		public class ResHashValue
		{
			public string hash;
			public long size;
		}

		/// <summary>
		/// IncludeFields is needed because ResHashValue holds public fields; without it
		/// System.Text.Json would leave hash null and size 0. Member names match case-sensitively,
		/// so the JSON must use "hash" and "size" exactly.
		/// </summary>
		static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };

		public Dictionary<string, ResHashValue> ResHashValues { get; private set; } = new Dictionary<string, ResHashValue> ();

		public void Serialize (string text)
		{
			// The JSON text "null" deserializes to null and gives an empty dictionary. Malformed
			// text throws JsonException and leaves the previous dictionary in place.
			ResHashValues = JsonSerializer.Deserialize<Dictionary<string, ResHashValue>> (text, sOptions) ?? new Dictionary<string, ResHashValue> ();
		}
	}
}
