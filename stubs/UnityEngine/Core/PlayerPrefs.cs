// Stand-in for UnityEngine.PlayerPrefs: keys kept in a JSON file in the data folder, written on Save and on quit.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		static Dictionary<string, JValue> values;
		static string file;

		static Dictionary<string, JValue> Values
		{
			get
			{
				if (values != null) return values;
				file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				values = new Dictionary<string, JValue>();
				if (File.Exists(file))
				{
					try
					{
						foreach (var kv in JObject.Parse(File.ReadAllText(file))) if (kv.Value is JValue v) values[kv.Key] = v;
					}
					catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue, JTokenType type)
		{
			return Values.TryGetValue(key, out JValue v) && v.Type == type ? v.ToObject<T>() : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue, JTokenType.Integer); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue, JTokenType.Float); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue, JTokenType.String); }

		public static void SetInt(string key, int value) { Values[key] = new JValue(value); }
		public static void SetFloat(string key, float value) { Values[key] = new JValue((double)value); }
		public static void SetString(string key, string value) { Values[key] = new JValue(value ?? ""); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (values == null) return;
			JObject o = new JObject();
			foreach (var kv in values) o[kv.Key] = kv.Value;
			File.WriteAllText(file, o.ToString(Formatting.Indented));
		}

		// Forgets what is in memory (the next use reads the file of the current data folder).
		internal static void Unload() { values = null; }
	}
}
