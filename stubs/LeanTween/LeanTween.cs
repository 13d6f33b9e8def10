// Stand-in for LeanTween: starts tweens and keeps them in a list that a hidden, kept MonoBehaviour advances each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	static LeanTweenRunner runner;

	// The runner lives on a GameObject named "~LeanTween" kept through scene loads; it is made again
	// (with an empty list) if it has been destroyed, e.g. by Engine.Reset.
	static List<LTDescr> Tweens
	{
		get
		{
			if (runner == null)
			{
				GameObject go = new GameObject("~LeanTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<LeanTweenRunner>();
			}
			return runner.tweens;
		}
	}

	public static void init(int maxSimultaneousTweens)
	{
		_ = Tweens;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(TweenAction.MOVE, gameObject, to, time); }

	// A 2D move keeps the object's z.
	public static LTDescr move(GameObject gameObject, Vector2 to, float time)
	{
		return Add(TweenAction.MOVE, gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
	}

	// Moves a UI element's anchoredPosition.
	public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
	{
		LTDescr d = Add(TweenAction.CANVAS_MOVE, rectTransform.gameObject, to, time);
		d.rect = rectTransform;
		return d;
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(TweenAction.MOVE_LOCAL, gameObject, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(TweenAction.MOVE_LOCAL_X, gameObject, new Vector3(to, 0f, 0f), time); }

	// World-space move along a smooth curve through path[1..n-2]; the first and last points are control points.
	public static LTDescr moveSpline(GameObject gameObject, Vector3[] path, float time)
	{
		LTDescr d = Add(TweenAction.MOVE_SPLINE, gameObject, Vector3.zero, time);
		List<Vector3> points = new List<Vector3>(path);
		if (points.Count < 4)
		{
			points.Insert(0, points[0]);
			points.Add(points[points.Count - 1]);
		}
		d.path = points.ToArray();
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(TweenAction.SCALE, gameObject, to, time); }
	public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) { return scale(rectTransform.gameObject, to, time); }

	// Turns the object by add degrees about a world axis through its own position.
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(TweenAction.ROTATE_AROUND, gameObject, new Vector3(add, 0f, 0f), time);
		d.axis = axis;
		return d;
	}

	public static LTDescr rotateAround(RectTransform rectTransform, Vector3 axis, float add, float time) { return rotateAround(rectTransform.gameObject, axis, add, time); }

	// Same, about an axis in the object's local space.
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(TweenAction.ROTATE_AROUND_LOCAL, gameObject, new Vector3(add, 0f, 0f), time);
		d.axis = axis;
		return d;
	}

	// Fades the alpha of every component on the object with a public Color `color` property or field
	// (SpriteRenderer, TextMesh, tk2d sprites and texts, UI images); it starts from the first one's alpha.
	public static LTDescr alpha(GameObject gameObject, float to, float time) { return Add(TweenAction.ALPHA, gameObject, new Vector3(to, 0f, 0f), time); }

	public static LTDescr value(GameObject gameObject, float from, float to, float time) { return Value(gameObject, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time); }
	public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time) { return Value(gameObject, from, to, time); }
	public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time) { return Value(gameObject, from, to, time); }

	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		LTDescr d = Value(gameObject, new Vector3(from.r, from.g, from.b), new Vector3(to.r, to.g, to.b), time);
		d.fromColor = from;
		d.toColor = to;
		return d;
	}

	public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }

	// Tied to the object: cancel, pause and resume on it reach the call, and it is dropped if the object is destroyed.
	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(TweenAction.CALLBACK, gameObject, Vector3.zero, delayTime).setOnComplete(callback);
	}

	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in On(gameObject))
			Remove(d);
	}

	public static void cancel(GameObject gameObject, int id)
	{
		foreach (LTDescr d in On(gameObject))
			if (d.id == id)
				Remove(d);
	}

	// Cancels every tween; with callComplete each one's onComplete runs.
	public static void cancelAll(bool callComplete)
	{
		List<LTDescr> all = new List<LTDescr>(Tweens);
		foreach (LTDescr d in all)
			Remove(d);
		if (callComplete)
			foreach (LTDescr d in all)
				d.onComplete?.Invoke();
	}

	public static void pause(GameObject gameObject)
	{
		foreach (LTDescr d in On(gameObject))
			d.paused = true;
	}

	public static void resume(GameObject gameObject)
	{
		foreach (LTDescr d in On(gameObject))
			d.paused = false;
	}

	// Any tween on the object, paused ones included.
	public static bool isTweening(GameObject gameObject)
	{
		return On(gameObject).Count > 0;
	}

	internal static void Remove(LTDescr d)
	{
		d.done = true;
		if (runner != null)
			runner.tweens.Remove(d);
	}

	static List<LTDescr> On(GameObject gameObject)
	{
		List<LTDescr> found = new List<LTDescr>();
		if (gameObject == null)
			return found;
		Transform t = gameObject.transform;
		foreach (LTDescr d in Tweens)
			if (ReferenceEquals(d.trans, t))
				found.Add(d);
		return found;
	}

	static LTDescr Add(TweenAction type, GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = new LTDescr(type, gameObject, time);
		d.to = to;
		Tweens.Add(d);
		return d;
	}

	static LTDescr Value(GameObject gameObject, Vector3 from, Vector3 to, float time)
	{
		return Add(TweenAction.CALLBACK, gameObject, to, time).setFrom(from);
	}
}

// The hidden runner: advances every tween by Time.deltaTime each frame. A tween whose object is
// destroyed is dropped; one that ends gets its final value, leaves the list, then its onComplete runs.
internal sealed class LeanTweenRunner : MonoBehaviour
{
	internal readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update()
	{
		float dt = Time.deltaTime;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done)
				continue;
			if (d.TargetLost)
				LeanTween.Remove(d);
			else if (d.Advance(dt))
			{
				LeanTween.Remove(d);
				d.onComplete?.Invoke();
			}
		}
	}
}
