// Stand-in for LeanTween's LTDescr: one tween (what it drives, from/to, timing, loops, callbacks) with chainable setters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class LTDescr
{
	static int lastId;

	// Read and written by LeanTweenExtension.setSprite: a CALLBACK tween only calls its update callbacks.
	public TweenAction type;
	public Transform trans;
	public Action<float> onUpdateFloat;
	public int id { get; private set; }

	internal Vector3 from, to;
	internal Color fromColor, toColor;
	internal Vector3 axis;
	internal Vector3[] path;
	internal RectTransform rect;
	internal float time;
	internal bool paused, done;
	internal Action onComplete;

	LeanTweenType ease = LeanTweenType.linear;
	float delay, passed, angleDone;
	bool hasFrom, started, pingPong, reverse, legsSet;
	int legs = 1;	// legs (one way each) left to run, the running one included; -1 runs forever
	Action<float, object> onUpdateFloatObject;
	object onUpdateParam;
	Action<Vector2> onUpdateVector2;
	Action<Vector3> onUpdateVector3;
	Action<Color> onUpdateColor;
	List<(Component owner, Func<Color> get, Action<Color> set)> colors;

	internal LTDescr(TweenAction type, GameObject target, float time)
	{
		id = ++lastId;
		this.type = type;
		trans = target != null ? target.transform : null;
		this.time = time;
	}

	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	// Runs count legs; a negative count runs forever. Under ping-pong each leg is one way.
	public LTDescr setRepeat(int count)
	{
		legs = count < 0 ? -1 : Math.Max(count, 1);
		legsSet = true;
		return this;
	}

	// There and back; forever unless setRepeat gives a count.
	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		if (!legsSet)
			legs = -1;
		return this;
	}

	// loops round trips (there and back); -1 forever.
	public LTDescr setLoopPingPong(int loops)
	{
		pingPong = true;
		return setRepeat(loops < 0 ? -1 : loops * 2);
	}

	public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector2> onUpdate, object onUpdateParam = null) { onUpdateVector2 = onUpdate; return this; }

	public LTDescr setOnUpdate(Action<float, object> onUpdate, object onUpdateParam)
	{
		onUpdateFloatObject = onUpdate;
		this.onUpdateParam = onUpdateParam;
		return this;
	}

	public void cancel()
	{
		LeanTween.Remove(this);
	}

	// True once the tween's object has been destroyed (a tween made without one never is).
	internal bool TargetLost => !ReferenceEquals(trans, null) && trans == null;

	// Advances by dt; true when the last leg has ended (its final value is applied).
	internal bool Advance(float dt)
	{
		if (paused)
			return false;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return false;
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			Begin();
		}
		passed += dt;
		if (passed < time)
		{
			Apply(passed / time);
			return false;
		}
		Apply(1f);
		if (legs > 0)
			legs--;
		if (legs == 0)
			return true;
		passed = time > 0f ? passed - time : 0f;
		if (pingPong)
			reverse = !reverse;
		else
			angleDone = 0f;
		return false;
	}

	// Reads the start value when the tween starts (after its delay), unless setFrom gave one.
	void Begin()
	{
		if (hasFrom)
			return;
		switch (type)
		{
		case TweenAction.MOVE: from = trans.position; break;
		case TweenAction.MOVE_LOCAL: from = trans.localPosition; break;
		case TweenAction.MOVE_LOCAL_X: from = new Vector3(trans.localPosition.x, 0f, 0f); break;
		case TweenAction.CANVAS_MOVE: from = rect.anchoredPosition; break;
		case TweenAction.SCALE: from = trans.localScale; break;
		case TweenAction.ALPHA:
			FindColors();
			from = new Vector3(colors.Count > 0 ? colors[0].get().a : 1f, 0f, 0f);
			break;
		}
	}

	// The components on the object with a public Color `color` property or field.
	void FindColors()
	{
		colors = new List<(Component, Func<Color>, Action<Color>)>();
		foreach (Component c in trans.gameObject.GetComponents<Component>())
		{
			PropertyInfo p = c.GetType().GetProperty("color", BindingFlags.Public | BindingFlags.Instance);
			FieldInfo f = c.GetType().GetField("color", BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.PropertyType == typeof(Color) && p.CanRead && p.CanWrite)
				colors.Add((c, () => (Color)p.GetValue(c), v => p.SetValue(c, v)));
			else if (f != null && f.FieldType == typeof(Color))
				colors.Add((c, () => (Color)f.GetValue(c), v => f.SetValue(c, v)));
		}
	}

	void Apply(float ratio)
	{
		float e = LeanTweenEase.Apply(ease, reverse ? 1f - ratio : ratio);
		Vector3 v = from + (to - from) * e;
		switch (type)
		{
		case TweenAction.MOVE: trans.position = v; break;
		case TweenAction.MOVE_LOCAL: trans.localPosition = v; break;
		case TweenAction.MOVE_LOCAL_X:
			Vector3 p = trans.localPosition;
			trans.localPosition = new Vector3(v.x, p.y, p.z);
			break;
		case TweenAction.CANVAS_MOVE: rect.anchoredPosition = new Vector2(v.x, v.y); break;
		case TweenAction.MOVE_SPLINE: v = Spline(e); trans.position = v; break;
		case TweenAction.SCALE: trans.localScale = v; break;
		case TweenAction.ROTATE_AROUND:
		case TweenAction.ROTATE_AROUND_LOCAL:
			float angle = to.x * e;
			Quaternion turn = Quaternion.AngleAxis(angle - angleDone, axis);
			angleDone = angle;
			if (type == TweenAction.ROTATE_AROUND)
				trans.rotation = turn * trans.rotation;
			else
				trans.localRotation = trans.localRotation * turn;
			break;
		case TweenAction.ALPHA:
			foreach ((Component owner, Func<Color> get, Action<Color> set) in colors)
			{
				if (owner == null)
					continue;
				Color c = get();
				c.a = v.x;
				set(c);
			}
			break;
		}
		onUpdateFloat?.Invoke(v.x);
		onUpdateFloatObject?.Invoke(v.x, onUpdateParam);
		onUpdateVector2?.Invoke(new Vector2(v.x, v.y));
		onUpdateVector3?.Invoke(v);
		if (onUpdateColor != null)
			onUpdateColor(new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e,
				fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e));
	}

	// Catmull-Rom curve through path[1..n-2]; path[0] and path[n-1] only shape the ends.
	// Each stretch gets a share of the ratio by its straight length, so the speed is about even.
	Vector3 Spline(float e)
	{
		int n = path.Length;
		if (e <= 0f)
			return path[1];
		if (e >= 1f)
			return path[n - 2];
		float total = 0f;
		for (int i = 1; i < n - 2; i++)
			total += (path[i + 1] - path[i]).magnitude;
		float along = e * total;
		int s = 1;
		float len = (path[2] - path[1]).magnitude;
		while (s < n - 3 && along > len)
		{
			along -= len;
			s++;
			len = (path[s + 1] - path[s]).magnitude;
		}
		float u = len > 0f ? along / len : 1f;
		Vector3 p0 = path[s - 1], p1 = path[s], p2 = path[s + 1], p3 = path[s + 2];
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}
}
