// Stand-in for Mad Level Manager's MadLevelProfile: per-level progress kept in PlayerPrefs under the
// keys "MadLevel/<level>/completed", ".../locked", ".../int/<key>" and ".../bool/<key>".
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevelProfile
	{
		const string Prefix = "MadLevel/";

		static string Key(string levelName, string property)
		{
			return Prefix + levelName + "/" + property;
		}

		public static bool IsCompleted(string levelName)
		{
			return PlayerPrefs.GetInt(Key(levelName, "completed"), 0) != 0;
		}

		public static void SetCompleted(string levelName, bool completed)
		{
			PlayerPrefs.SetInt(Key(levelName, "completed"), completed ? 1 : 0);
		}

		/// <summary>
		/// Until set, a level is locked unless it is a menu (type Other) or the first level of its
		/// type in its group; levels missing from the list are locked.
		/// </summary>
		public static bool IsLocked(string levelName)
		{
			int stored = PlayerPrefs.GetInt(Key(levelName, "locked"), -1);
			if (stored >= 0)
			{
				return stored != 0;
			}
			MadLevel.Entry e = MadLevel.Find(levelName);
			return e == null || (e.type != MadLevel.Type.Other && !MadLevel.IsFirstInGroup(levelName));
		}

		/// <summary>A null name (no next level) is ignored.</summary>
		public static void SetLocked(string levelName, bool locked)
		{
			if (levelName != null)
			{
				PlayerPrefs.SetInt(Key(levelName, "locked"), locked ? 1 : 0);
			}
		}

		public static int GetLevelInteger(string levelName, string property, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt(Key(levelName, "int/" + property), defaultValue);
		}

		public static void SetLevelInteger(string levelName, string property, int value)
		{
			PlayerPrefs.SetInt(Key(levelName, "int/" + property), value);
		}

		public static bool GetLevelBoolean(string levelName, string property, bool defaultValue = false)
		{
			return PlayerPrefs.GetInt(Key(levelName, "bool/" + property), defaultValue ? 1 : 0) != 0;
		}

		public static void SetLevelBoolean(string levelName, string property, bool value)
		{
			PlayerPrefs.SetInt(Key(levelName, "bool/" + property), value ? 1 : 0);
		}
	}
}
