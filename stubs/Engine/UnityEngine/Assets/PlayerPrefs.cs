// Stand-in for the Unity engine: UnityEngine.PlayerPrefs (kept in <persistentDataPath>/PlayerPrefs.json).
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	// Every change is written to the file at once. The file is read the first time a key is used, and again
	// whenever Application.persistentDataPath has changed since.
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static string loadedFrom;
		static JObject prefs = new JObject();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static JObject Prefs
		{
			get
			{
				string file = FilePath;
				if (file != loadedFrom)
				{
					loadedFrom = file;
					prefs = File.Exists(file) ? ReadJson(file) : new JObject();
				}
				return prefs;
			}
		}

		// Strings stay strings (no date parsing).
		internal static JObject ReadJson(string file)
		{
			using (JsonTextReader r = new JsonTextReader(new StreamReader(file)) { DateParseHandling = DateParseHandling.None })
				return JObject.Load(r);
		}

		static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, prefs.ToString(Formatting.Indented));
		}

		static void Set(string key, JToken value)
		{
			lock (gate)
			{
				Prefs[key] = value;
				// Unity keeps changes in memory until Save or quitting; here each one reaches the
				// file at once, so Save only rewrites what is already there.
				Write();
			}
		}

		static JToken Get(string key, JTokenType type)
		{
			lock (gate)
			{
				JToken v = Prefs[key];
				return v != null && v.Type == type ? v : null;
			}
		}

		public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
		public static void SetFloat(string key, float value) { Set(key, new JValue((double)value)); }
		public static void SetString(string key, string value) { Set(key, new JValue(value ?? "")); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			JToken v = Get(key, JTokenType.Integer);
			return v == null ? defaultValue : (int)v;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			JToken v = Get(key, JTokenType.Float);
			return v == null ? defaultValue : (float)v;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JToken v = Get(key, JTokenType.String);
			return v == null ? defaultValue : (string)v;
		}

		public static bool HasKey(string key)
		{
			lock (gate)
				return Prefs[key] != null;
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				Prefs.Remove(key);
				Write();
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Prefs.RemoveAll();
				Write();
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				if (Prefs != null)
					Write();
			}
		}
	}
}
