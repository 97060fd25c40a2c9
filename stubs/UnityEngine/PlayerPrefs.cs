// Stand-in of the Unity engine: PlayerPrefs, kept in a text file whose path the host sets (a line each: type, key, value).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> _prefs = new Dictionary<string, KeyValuePair<char, string>>();
		static string _filePath;

		/// Where the prefs are kept; setting it loads that file. Each Set and DeleteAll writes it.
		public static string FilePath
		{
			get { return _filePath; }
			set { _filePath = value; Load(); }
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static bool HasKey(string key) { return _prefs.ContainsKey(key); }
		public static void DeleteAll() { _prefs.Clear(); Save(); }

		public static void Save()
		{
			if (string.IsNullOrEmpty(_filePath)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> p in _prefs)
				sb.Append(p.Value.Key).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(_filePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(_filePath, sb.ToString());
		}

		static string Get(string key, char type)
		{
			KeyValuePair<char, string> v;
			return _prefs.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		static void Set(string key, char type, string value)
		{
			_prefs[key] = new KeyValuePair<char, string>(type, value);
			// The whole file is rewritten on each set, while Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}

		static void Load()
		{
			_prefs.Clear();
			if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath)) return;
			foreach (string line in File.ReadAllLines(_filePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1) _prefs[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
