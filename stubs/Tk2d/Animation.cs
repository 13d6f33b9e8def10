// Stand-in for 2D Toolkit's sprite animation: clips are timed (frameCount / fps) but draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clip played once (none of the game's clips loops).</summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name = "";
	public float fps = 30;
	public int frameCount = 1;

	/// <summary>Seconds one pass of the clip takes.</summary>
	public float Length
	{
		get { return fps > 0 ? frameCount / fps : 0; }
	}
}

/// <summary>A library of clips, looked up by name.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return clips.Find(c => c.name == name);
	}
}

/// <summary>
/// Plays clips from its Library, advancing in Update by Time.deltaTime (only while enabled and
/// active). A clip stops at its end and raises AnimationCompleted.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;

	public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public float ClipTime { get; private set; }
	public bool Playing { get; private set; }

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return Library != null ? Library.GetClipByName(name) : null;
	}

	/// <summary>Plays the named clip from its start; an unknown name only stops the animator.</summary>
	public void Play(string name)
	{
		PlayFromFrame(name, 0);
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		PlayFromFrame(clip, 0);
	}

	public void PlayFromFrame(string name, int frame)
	{
		PlayFromFrame(GetClipByName(name), frame);
	}

	void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
	{
		CurrentClip = clip;
		Playing = clip != null;
		ClipTime = clip != null && clip.fps > 0 ? Mathf.Clamp(frame, 0, Math.Max(clip.frameCount - 1, 0)) / clip.fps : 0;
	}

	public void Stop()
	{
		Playing = false;
	}

	void Update()
	{
		if (!Playing)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = CurrentClip;
		ClipTime += Time.deltaTime;
		if (ClipTime >= clip.Length)
		{
			Playing = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, clip);
			}
		}
	}
}
