// Stand-in for Unity's PlayerPrefs: ints and strings by key, kept in a file in PlayerPrefs.Folder, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>Where the values are kept; set it, then call Reload, to use another store.</summary>
		public static string Folder = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs");

		static Dictionary<string, object> values;

		static string FilePath => Path.Combine(Folder, "prefs.txt");

		/// <summary>Forgets what was read, so the next call reads the file in Folder again.</summary>
		public static void Reload() { values = null; }

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static void SetInt(string key, int value) { Values[key] = value; Save(); }

		// One line per key: type letter, key and value, each part escaped.
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : "s";
				string value = kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				lines.Add(kind + " " + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(value));
			}
			Directory.CreateDirectory(Folder);
			File.WriteAllLines(FilePath, lines);
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split(' ');
						if (parts.Length != 3)
							continue;
						string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
						if (parts[0] == "i")
							values[key] = int.Parse(value, CultureInfo.InvariantCulture);
						else
							values[key] = value;
					}
				}
				return values;
			}
		}
	}
}
