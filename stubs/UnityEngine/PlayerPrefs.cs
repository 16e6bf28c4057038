// Stand-in for UnityEngine.PlayerPrefs: ints and strings kept in memory and written by Save to a JSON file under
// Application.persistentDataPath (read again by StandIn.Reset).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed partial class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store s_store = new Store();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static int GetInt(string key, int defaultValue = 0) => s_store.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { s_store.strings.Remove(key); s_store.ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") => s_store.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { s_store.ints.Remove(key); s_store.strings[key] = value; }
        public static bool HasKey(string key) => s_store.ints.ContainsKey(key) || s_store.strings.ContainsKey(key);
        /// <summary>
        /// Unlike Unity, which also writes preferences to disk when the application quits, values
        /// reach the JSON file only when Save is called.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(s_store));

        internal static void Load() =>
            s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
    }
}
