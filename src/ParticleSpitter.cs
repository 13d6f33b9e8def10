/*
 * Offers one method per effect. Each moves a shared particle system to the given world position
 * and emits a random-sized burst from it. The int overload of Random.Range excludes its upper
 * bound, so Range(8, 10) yields 8 or 9 particles. Because every call moves the system's transform,
 * the inspector must assign each system before any method runs. The methods hold no state of their
 * own beyond these references.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSpitter : MonoBehaviour {

	public ParticleSystem gemBreakParticles;
	public List<Color> gemColor;
	public ParticleSystem stoneBreakParticles;
	public ParticleSystem stoneSmokeParticles;
	public ParticleSystem iceBreakParticles;
	public ParticleSystem iceSmokeParticles;
	public ParticleSystem mudBreakParticles;
	public ParticleSystem iceBombSmokeParticles;
	public ParticleSystem enchantParticles;

	public void SpitGemBreak(Vector3 position, TileData.TileColor color)
	{
		gemBreakParticles.transform.position = position;
		// Emits 5 to 9 particles.
		gemBreakParticles.Emit(Random.Range(5, 10));
	}

	public void SpitStoneBreak(Vector3 position)
	{
		stoneBreakParticles.transform.position = position;
		stoneBreakParticles.Emit(Random.Range(8, 10));
	}

	public void SpitStoneSmoke(Vector3 position)
	{
		stoneSmokeParticles.transform.position = position;
		stoneSmokeParticles.Emit(Random.Range(8, 10));
	}

	public void SpitFrostedBreak(Vector3 position)
	{
		iceBreakParticles.transform.position = position;
		iceBreakParticles.Emit(Random.Range(8, 10));
	}

	public void SpitFrostedSmoke(Vector3 position)
	{
		iceSmokeParticles.transform.position = position;
		// Emits 5 to 9 particles, a wider spread than the ice break's 8 or 9.
		iceSmokeParticles.Emit(Random.Range(5, 10));
	}

	public void SpitMudBreak(Vector3 position)
	{
		mudBreakParticles.transform.position = position;
		mudBreakParticles.Emit(Random.Range(8, 10));
	}

	public void SpitIceBombSmoke(Vector3 position)
	{
		iceBombSmokeParticles.transform.position = position;
		// Emits 7 to 9 particles.
		iceBombSmokeParticles.Emit(Random.Range(7, 10));
	}

	public void SpitEnchant(Vector3 position)
	{
		enchantParticles.transform.position = position;
		// Emits 10 to 12 particles, the largest burst here.
		enchantParticles.Emit(Random.Range(10, 13));
	}
}
