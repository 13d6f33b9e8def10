/*
 * Plays a named tk2d clip on a pooled effect and returns the effect to the ObjectManager pool when
 * any clip completes. If no animator is assigned, the one on the same GameObject is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteEffectController : MonoBehaviour {

	public List<string> effectNames;
	public tk2dSpriteAnimator animator;
	public tk2dSprite sprite;

	void Awake()
	{
		if(animator == null)
		{
			animator = GetComponent<tk2dSpriteAnimator>();
		}
		// Subscribed once in Awake, so reusing the object from the pool does not stack handlers.
		animator.AnimationCompleted += OnAnimationFinished;
	}

	public void ResetOriginalStatus()
	{
	}

	public void ActiveEffect(int id)
	{
	}

	public void ActiveEffect(string name)
	{
		animator.Play(animator.GetClipByName(name));
	}

	public void OnAnimationFinished(tk2dSpriteAnimator tsa, tk2dSpriteAnimationClip tac)
	{
		Dispose();
	}

	public void Dispose()
	{
		ObjectManager.Instance.ReturnSpriteEffectToPool(this);
	}
}
