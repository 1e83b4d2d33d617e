/*
 * Stands in for the Unity engine's PlayerPrefs: ints, floats and strings kept as one JSON object
 * (key to value) in PlayerPrefs.json under Application.persistentDataPath; Save writes the file,
 * Host.Reset reads it again.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Prefs { get { if (prefs == null) Load(); return prefs; } }
		internal static IReadOnlyDictionary<string, object> All { get { return Prefs; } }

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
				prefs[p.Name] = p.Value.Type == JTokenType.Integer ? (object)p.Value.Value<int>()
					: p.Value.Type == JTokenType.Float ? p.Value.Value<float>()
					: (object)p.Value.ToString();
		}

		/// <summary>
		/// Here the prefs reach the file only through Save, while Unity also writes them to disk on
		/// its own when the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}

		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? string.Empty; }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
	}
}
