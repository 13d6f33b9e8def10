// Stand-in for Dark Tonic's Master Audio: named buses with volumes, a master volume, and a record of the
// sounds played (nothing is heard or printed).
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public class GroupBus
	{
		public float volume = 1;
	}

	/// <summary>One PlaySound call: the group, its bus (null if unrouted), and whether it still plays (StopBus stops it).</summary>
	public class PlayedSound
	{
		public string SoundGroup;
		public string Bus;
		public bool IsPlaying = true;
	}

	public static class MasterAudio
	{
		static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();

		/// <summary>Sound group name -> bus name; the host routes groups (as the Master Audio prefab does).</summary>
		public static readonly Dictionary<string, string> GroupBuses = new Dictionary<string, string>();

		/// <summary>Every PlaySound so far, oldest first.</summary>
		public static readonly List<PlayedSound> Played = new List<PlayedSound>();

		public static float MasterVolumeLevel = 1;

		/// <summary>The named bus; a bus exists (volume 1) from its first use.</summary>
		public static GroupBus GrabBusByName(string busName)
		{
			GroupBus bus;
			if (!buses.TryGetValue(busName, out bus))
			{
				bus = new GroupBus();
				buses[busName] = bus;
			}
			return bus;
		}

		public static void SetBusVolumeByName(string busName, float volume)
		{
			GrabBusByName(busName).volume = volume;
		}

		public static void PlaySound(string soundGroupName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			string busName;
			GroupBuses.TryGetValue(soundGroupName, out busName);
			Played.Add(new PlayedSound
			{
				SoundGroup = soundGroupName,
				Bus = busName,
			});
		}

		/// <summary>Marks every sound still playing on the bus as stopped.</summary>
		public static void StopBus(string busName)
		{
			GrabBusByName(busName);
			foreach (PlayedSound s in Played)
			{
				if (s.Bus == busName)
				{
					s.IsPlaying = false;
				}
			}
		}

		/// <summary>Host/test reset: no buses, master volume 1, nothing played. Group routes are kept.</summary>
		public static void Reset()
		{
			buses.Clear();
			Played.Clear();
			MasterVolumeLevel = 1;
		}
	}
}
