// Stand-in for UnityEngine (Unity 4 engine): PlayerPrefs kept in a text file (one "type<TAB>key<TAB>value" line each, escaped).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> values;

		static Dictionary<string, KeyValuePair<char, string>> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		internal static void Unload() { values = null; }

		static void Load()
		{
			values = new Dictionary<string, KeyValuePair<char, string>>();
			if (string.IsNullOrEmpty(StandIn.PlayerPrefsPath) || !File.Exists(StandIn.PlayerPrefsPath)) return;
			foreach (string line in File.ReadAllLines(StandIn.PlayerPrefsPath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1) values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		public static void Save()
		{
			// With no path set, Save returns without writing anything, while Unity always writes
			// the values to its own storage.
			if (string.IsNullOrEmpty(StandIn.PlayerPrefsPath)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in Values)
				sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(StandIn.PlayerPrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(StandIn.PlayerPrefsPath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static bool TryGet(string key, char type, out string value)
		{
			value = null;
			if (!Values.TryGetValue(key, out KeyValuePair<char, string> e) || e.Key != type) return false;
			value = e.Value;
			return true;
		}

		public static void SetInt(string key, int value) { Values[key] = new KeyValuePair<char, string>('i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Values[key] = new KeyValuePair<char, string>('f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Values[key] = new KeyValuePair<char, string>('s', value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out string v) ? v : defaultValue; }

		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}
}
