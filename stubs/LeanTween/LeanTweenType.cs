// Stand-in for LeanTween's LeanTweenType and TweenAction enums, with the easing curves the game names.
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInExpo,
	easeOutExpo,
	easeInBack,
	easeOutBack,
	easeOutElastic,
	easeInOutElastic,
	easeShake,
}

// What a tween drives. SCALE_X/Y/Z exist for LeanTweenExtension's switch; nothing here creates them.
public enum TweenAction
{
	MOVE,
	MOVE_LOCAL,
	MOVE_LOCAL_X,
	MOVE_SPLINE,
	CANVAS_MOVE,
	SCALE,
	SCALE_X,
	SCALE_Y,
	SCALE_Z,
	ROTATE_AROUND,
	ROTATE_AROUND_LOCAL,
	ALPHA,
	CALLBACK,
}

// Easing curves: ratio 0..1 in, eased ratio out. Each gives 0 at 0 and 1 at 1, except easeShake,
// which wobbles toward the target and back to the start (0 at both ends).
internal static class LeanTweenEase
{
	const float Back = 1.70158f;

	public static float Apply(LeanTweenType ease, float t)
	{
		if (ease == LeanTweenType.easeShake)
			return t <= 0f || t >= 1f ? 0f : Mathf.Sin(t * Mathf.PI * 5f) * (1f - t);
		if (t <= 0f)
			return 0f;
		if (t >= 1f)
			return 1f;
		switch (ease)
		{
		case LeanTweenType.easeInSine:
			return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case LeanTweenType.easeOutSine:
			return Mathf.Sin(t * Mathf.PI / 2f);
		case LeanTweenType.easeInOutSine:
			return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case LeanTweenType.easeInExpo:
			return Mathf.Pow(2f, 10f * (t - 1f));
		case LeanTweenType.easeOutExpo:
			return 1f - Mathf.Pow(2f, -10f * t);
		case LeanTweenType.easeInBack:
			return t * t * ((Back + 1f) * t - Back);
		case LeanTweenType.easeOutBack:
			float u = t - 1f;
			return 1f + u * u * ((Back + 1f) * u + Back);
		case LeanTweenType.easeOutElastic:
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
		case LeanTweenType.easeInOutElastic:
			float w = 2f * Mathf.PI / 4.5f;
			float s = Mathf.Sin((20f * t - 11.125f) * w);
			return t < 0.5f ? -Mathf.Pow(2f, 20f * t - 10f) * s / 2f : Mathf.Pow(2f, -20f * t + 10f) * s / 2f + 1f;
		default:
			return t;
		}
	}
}
