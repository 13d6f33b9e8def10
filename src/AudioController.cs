/*
 * Wraps the MasterAudio library in static calls for sound effects, background music, and volume on
 * the master level and the "SFX" and "BGM" buses. Muting sets a volume to 0, and unmuting sets it
 * back to 1 rather than to any earlier level. The mute queries test for exactly 0, so a volume set
 * to 0 through a setter also reads as muted. The SFX and BGM toggles also save their flag to
 * player prefs.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

public static class AudioController
{
	/// <summary>
	/// Starts empty, so the first PlayBGM call with a non-empty name always plays.
	/// </summary>
	public static string currentBGMName = "";

	public static void PlaySFX(string name)
	{
		MasterAudio.PlaySound(name, 1f, null, 0f, null, false, false);
	}

	public static void PlayBGM(string name)
	{
		// Asking for the track already playing does nothing, so it is not restarted. Otherwise the
		// whole "BGM" bus is stopped first, so only one music track runs at a time.
		if (!name.Equals(currentBGMName))
		{
			MasterAudio.StopBus("BGM");
			MasterAudio.PlaySound(name, 1f, null, 0f, null, false, false);
			// Recorded after playback starts, because this is the value the check above compares
			// against.
			currentBGMName = name;
		}
	}

	public static void SetGlobalVolume(float volume)
	{
		MasterAudio.MasterVolumeLevel = volume;
	}

	public static void SetSFXVolume(float volume)
	{
		MasterAudio.SetBusVolumeByName("SFX", volume);
	}

	public static void SetBGMVolume(float volume)
	{
		MasterAudio.SetBusVolumeByName("BGM", volume);
	}

	public static void ToggleGlobalMute(bool mute)
	{
		if (mute)
		{
			AudioController.SetGlobalVolume(0f);
		}
		else
		{
			AudioController.SetGlobalVolume(1f);
		}
	}

	public static void ToggleSFXMute(bool mute)
	{
		if (mute)
		{
			AudioController.SetSFXVolume(0f);
		}
		else
		{
			AudioController.SetSFXVolume(1f);
		}
		Utilities.PlayerPrefs.SetBool("sfx_mute", mute);
	}

	public static void ToggleBGMMute(bool mute)
	{
		if (mute)
		{
			AudioController.SetBGMVolume(0f);
		}
		else
		{
			AudioController.SetBGMVolume(1f);
		}
		Utilities.PlayerPrefs.SetBool("bgm_mute", mute);
	}

	public static bool IsGlobalMuted()
	{
		return MasterAudio.MasterVolumeLevel == 0f;
	}

	public static bool IsSFXMuted()
	{
		GroupBus groupBus = MasterAudio.GrabBusByName("SFX");
		return groupBus.volume == 0f;
	}

	public static bool IsBGMMuted()
	{
		GroupBus groupBus = MasterAudio.GrabBusByName("BGM");
		return groupBus.volume == 0f;
	}

	[Obsolete]
	public static void PlayAudio(AudioClip clip)
	{
	}
}
