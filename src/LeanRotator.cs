/*
 * Each enable restarts a local rotation of rotateObject by amount degrees over time seconds,
 * repeated repeatTimes, around the back axis when isClockwise and the forward axis otherwise.
 */
using UnityEngine;

public class LeanRotator : MonoBehaviour
{
	public GameObject rotateObject;
	public float amount;
	public float time;
	public int repeatTimes;
	public bool isClockwise = true;

	void OnEnable()
	{
		LeanTween.cancel(rotateObject);
		if(isClockwise)
			LeanTween.rotateAroundLocal(rotateObject, Vector3.back, amount, time).setRepeat(repeatTimes);
		else
			LeanTween.rotateAroundLocal(rotateObject, Vector3.forward, amount, time).setRepeat(repeatTimes);
	}
}
