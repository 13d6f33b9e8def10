/*
 * Exposes the EffectManager that last ran Awake through the static Instance.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public static EffectManager Instance;

	private void Awake()
	{
		EffectManager.Instance = this;
	}

	public GameObject FireBall()
	{
		return null;
	}
}
