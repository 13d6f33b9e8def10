// Stand-in for Unity's PlayerPrefs: ints by key, kept in a file in PlayerPrefs.Folder, written on every change.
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

		static Dictionary<string, int> values;

		static string FilePath => Path.Combine(Folder, "prefs.txt");

		/// <summary>Forgets what was read, so the next call reads the file in Folder again.</summary>
		public static void Reload() { values = null; }

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int i) ? i : defaultValue;

		public static void SetInt(string key, int value) { Values[key] = value; Save(); }

		// One line per key: "i" (an int), the key, escaped, and the value.
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values)
				lines.Add("i " + Uri.EscapeDataString(kv.Key) + " " + kv.Value.ToString(CultureInfo.InvariantCulture));
			Directory.CreateDirectory(Folder);
			File.WriteAllLines(FilePath, lines);
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, int>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split(' ');
						if (parts.Length == 3 && parts[0] == "i")
							values[Uri.UnescapeDataString(parts[1])] = int.Parse(parts[2], CultureInfo.InvariantCulture);
					}
				}
				return values;
			}
		}
	}
}
