/*
 * Animates a pooled effect: each enable grows the spiral to 1.5 scale and spins the object
 * endlessly, and HideBlackHole shrinks the spiral before returning the object.
 */
using UnityEngine;

public class Blackhole : MonoBehaviour
{
	public GameObject spiral;
	void OnEnable()
	{
		// Clears tweens left from an earlier use so they do not stack.
		LeanTween.cancel(spiral);
		LeanTween.cancel(gameObject);

		spiral.transform.localScale = new Vector3(0, 0, 1);
		LeanTween.scale(spiral, Vector3.one * 1.5f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.rotateAround(gameObject, Vector3.forward, 360f, 1).setRepeat(-1);
	}

	public void HideBlackHole()
	{
		LeanTween.scale(spiral, new Vector3(0, 0, 1), 0.6f).setEase(LeanTweenType.easeInOutSine).setOnComplete
		(
			delegate 
			{
				ObjectManager.Instance.ReturnBundleEffect(gameObject);
			}
		);
	}
}
