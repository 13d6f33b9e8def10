/*
 * Switches the parts of a bullet effect on or off: the sprite's visibility, each trail's emission,
 * and each particle system.
 */
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public class TrailingBullet : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public TrailRenderer_Base[] trails;
	public ParticleSystem[] particles;

	public void SetSpriteVisible(bool visible)
	{
		spriteRenderer.enabled = visible;
	}

	public void SetTrailEmit(bool emit)
	{
		for(int i = 0; i < trails.GetLength(0); i++)
		{
			trails[i].Emit = emit;
		}
	}

	public void SetParticleEmit(bool emit)
	{
		for(int i = 0; i < particles.GetLength(0); i++)
		{
			if(emit)
			{
				// Play(true) also starts the particle system's child systems.
				particles[i].Play(true);
			}
			else
			{
				particles[i].Stop();
			}
		}
	}
}
