// Stands in for UnityEngine.PlayerPrefs: kept in $HOME/.config/unity3d/prefs.txt, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedPath;

		/// <summary>One line per key: type letter, key and value, tab-separated, with \\, tab and line breaks escaped.</summary>
		static string FilePath {
			get {
				string home = Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				return Path.Combine(home, ".config", "unity3d", "prefs.txt");
			}
		}

		static Dictionary<string, object> Values {
			get {
				string path = FilePath;
				// The store follows HOME at each read, so changing HOME switches to another file
				// and its values. Unity keeps one store, named by company and product, for the
				// whole run.
				if (values == null || loadedPath != path) Load(path);
				return values;
			}
		}

		static void Load(string path) {
			values = new Dictionary<string, object>();
			loadedPath = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				switch (parts[0]) {
				case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
				case "f": values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "s": values[key] = value; break;
				}
			}
		}

		static void Write() {
			var sb = new StringBuilder();
			foreach (var pair in Values) {
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
			File.WriteAllText(loadedPath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s) {
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) {
			Values[key] = value;
			Write();
		}

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }

		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

	}
}
