// Stand-in for Mad Level Manager's MadLevel: the level list (read from Resources/MadLevelList.txt) and
// loading a level by name through the engine's scene loading.
//
// MadLevelList.txt: one level per line, tab-separated: name, scene, arguments, type (Level/Other/Extra),
// group. Blank lines and lines starting with # are skipped; missing trailing columns are empty (type
// defaults to Level).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public enum Type
		{
			Other,
			Level,
			Extra
		}

		public class Entry
		{
			public string name;
			public string scene;
			public string arguments;
			public Type type;
			public string group;
		}

		static List<Entry> levels;

		/// <summary>The level loaded last (set at the load call); the host may set it too.</summary>
		public static string currentLevelName { get; set; }

		/// <summary>That level's arguments ("mode world level" for game levels).</summary>
		public static string arguments { get; set; }

		/// <summary>The level list in file order, read once from Resources.</summary>
		public static List<Entry> Levels
		{
			get
			{
				if (levels == null)
				{
					TextAsset asset = Resources.Load("MadLevelList", typeof(TextAsset)) as TextAsset;
					levels = Parse(asset != null ? asset.text : "");
				}
				return levels;
			}
		}

		/// <summary>Forgets the list read so far (it is read again on next use) and the current level.</summary>
		public static void Reset()
		{
			levels = null;
			currentLevelName = null;
			arguments = null;
		}

		public static List<Entry> Parse(string text)
		{
			List<Entry> result = new List<Entry>();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				{
					continue;
				}
				string[] f = line.Split('\t');
				Func<int, string> col = i => i < f.Length ? f[i].Trim() : "";
				Type type;
				if (!Enum.TryParse(col(3), true, out type))
				{
					type = Type.Level;
				}
				result.Add(new Entry { name = col(0), scene = col(1), arguments = col(2), type = type, group = col(4) });
			}
			return result;
		}

		public static Entry Find(string levelName)
		{
			return levelName == null ? null : Levels.Find(e => e.name == levelName);
		}

		static Entry Get(string levelName)
		{
			Entry e = Find(levelName);
			if (e == null)
			{
				throw new ArgumentException("MadLevel: no level named '" + levelName + "' in MadLevelList");
			}
			return e;
		}

		static Entry Select(string levelName)
		{
			Entry e = Get(levelName);
			currentLevelName = e.name;
			arguments = e.arguments;
			return e;
		}

		public static void LoadLevelByName(string levelName)
		{
			Application.LoadLevel(Select(levelName).scene);
		}

		public static AsyncOperation LoadLevelByNameAsync(string levelName)
		{
			return Application.LoadLevelAsync(Select(levelName).scene);
		}

		public static AsyncOperation ReloadCurrentAsync()
		{
			return LoadLevelByNameAsync(currentLevelName);
		}

		/// <summary>The next level of that type after the current one in its group, or null.</summary>
		public static string GetNextLevelName(Type levelType)
		{
			Entry next = NextInGroup(levelType);
			return next != null ? next.name : null;
		}

		/// <summary>Whether a level of the current level's type follows it in its group.</summary>
		public static bool HasNextInGroup()
		{
			Entry current = Find(currentLevelName);
			return current != null && NextInGroup(current.type) != null;
		}

		public static AsyncOperation LoadNextInGroupAsync(Type levelType)
		{
			Entry next = NextInGroup(levelType);
			if (next == null)
			{
				throw new InvalidOperationException("MadLevel: no " + levelType + " level after '" + currentLevelName + "'");
			}
			return LoadLevelByNameAsync(next.name);
		}

		static Entry NextInGroup(Type levelType)
		{
			List<Entry> all = Levels;
			int i = all.FindIndex(e => e.name == currentLevelName);
			if (i < 0)
			{
				return null;
			}
			string group = all[i].group;
			for (int j = i + 1; j < all.Count; j++)
			{
				if (all[j].group == group && all[j].type == levelType)
				{
					return all[j];
				}
			}
			return null;
		}

		/// <summary>Whether the level is the first of its type in its group (those start unlocked).</summary>
		public static bool IsFirstInGroup(string levelName)
		{
			Entry e = Find(levelName);
			return e != null && Levels.Find(x => x.group == e.group && x.type == e.type) == e;
		}
	}
}
