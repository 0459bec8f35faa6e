// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in memory and written through to
// playerprefs.json in Application.persistentDataPath (at once outside a frame; during frames at
// most once a simulated second and at Save, Engine.Quit, Engine.Reset and process exit), read back
// at Engine.Reset, so a second start sees what the first saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static bool dirty, exitHooked;
		static double flushedAt;

		static string FilePath { get { return Path.Combine(Engine.DataDir, "playerprefs.json"); } }

		internal static void Load()
		{
			if( !exitHooked )
			{
				exitHooked = true;
				System.AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
			}
			values = new Dictionary<string, object>();
			dirty = false;
			if( !File.Exists(FilePath) ) return;
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
			foreach( JsonProperty p in doc.RootElement.EnumerateObject() )
			{
				JsonProperty v = default;
				foreach( JsonProperty x in p.Value.EnumerateObject() ) v = x;
				switch( v.Name )
				{
					case "i": values[p.Name] = v.Value.GetInt32(); break;
					case "f": values[p.Name] = v.Value.GetSingle(); break;
					case "s": values[p.Name] = v.Value.GetString(); break;
				}
			}
		}

		internal static void Flush() { if( dirty ) Save(); }

		internal static void FlushIfDue()
		{
			if( dirty && Time.unscaledTimeD - flushedAt >= 1.0 ) Save();
		}

		public static void Save()
		{
			dirty = false;
			flushedAt = Time.unscaledTimeD;
			var doc = new Dictionary<string, Dictionary<string, object>>();
			foreach( KeyValuePair<string, object> kv in values )
			{
				string tag = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				doc[kv.Key] = new Dictionary<string, object> { { tag, kv.Value } };
			}
			Directory.CreateDirectory(Engine.DataDir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			Changed();
		}

		static void Changed()
		{
			dirty = true;
			// Outside a frame each change goes to the file at once; Unity keeps changes in memory
			// until Save or quitting.
			if( !Engine.inFrame ) Save();
		}

		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }

		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if( values.Remove(key) ) Changed();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Changed();
		}
	}
}
