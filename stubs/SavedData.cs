// Stand-in for Unity's saved data: PlayerPrefs kept in a JSON file, and JsonUtility through
// System.Text.Json (public fields).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string pathValue = "playerprefs.json";
        private static Dictionary<string, string> values;

        /// <summary>Stand-in setting: the file the preferences are kept in.</summary>
        public static string path { get { return pathValue; } set { pathValue = value; values = null; } }

        private static Dictionary<string, string> Values => values ??= File.Exists(pathValue)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(pathValue))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each set writes the file at once, unlike Unity, which keeps changes in memory until
            // PlayerPrefs.Save or quit.
            Save();
        }

        private static void Save() => File.WriteAllText(pathValue, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
