// Stand-in for LeanTween, the tweening library: a small working replacement with only the calls
// that the game's scripts make. Tweens advance by Time.deltaTime once a frame, after the scripts'
// Update. At its end a tween sets its exact target, then calls its onComplete; cancel drops an
// object's tweens without it, and tweens of destroyed objects are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeSpring,
	easeOutBounce,
	easeOutSine
}

public class LTDescr
{
	internal GameObject target;
	internal Action<float> apply;
	internal float from;
	internal float to;
	internal float time;
	internal float passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;
	internal bool cancelled;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}
}

public class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		Engine.afterUpdate += Update;
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, callOnUpdate, from, to, time);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, delegate(float x) { t.position = new Vector3(x, t.position.y, t.position.z); }, t.position.x, to, time);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, delegate(float x) { t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z); }, t.localPosition.x, to, time);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, delegate(float y) { t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z); }, t.localPosition.y, to, time);
	}

	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr tween in tweens)
		{
			tween.cancelled |= tween.target == gameObject;
		}
		tweens.RemoveAll(tween => tween.cancelled);
	}

	static LTDescr Add(GameObject gameObject, Action<float> apply, float from, float to, float time)
	{
		LTDescr tween = new LTDescr { target = gameObject, apply = apply, from = from, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	// Tweens started during this pass, by an onComplete, first move in the next frame.
	static void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.cancelled)
			{
				continue;
			}
			if (tween.target.destroyed)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.passed += Time.deltaTime;
			float ratio = tween.time > 0f ? Math.Min(tween.passed / tween.time, 1f) : 1f;
			if (ratio < 1f)
			{
				tween.apply(tween.from + (tween.to - tween.from) * Ease(tween.ease, ratio));
				continue;
			}
			tweens.Remove(tween);
			tween.apply(tween.to);
			if (tween.onComplete != null)
			{
				tween.onComplete();
			}
		}
	}

	static float Ease(LeanTweenType ease, float t)
	{
		float rest = 1f - t;
		switch (ease)
		{
		case LeanTweenType.easeOutSine:
			return (float)Math.Sin(t * Math.PI / 2);
		case LeanTweenType.easeOutBounce:
			// Touches the target at a fifth, three fifths and the end, bouncing lower each time.
			return 1f - (float)Math.Abs(Math.Cos(t * Math.PI * 2.5)) * rest * rest;
		case LeanTweenType.easeSpring:
			// Overshoots the target and swings about it, dying down by the end.
			return 1f - (float)Math.Cos(t * Math.PI * 4.5) * rest * rest;
		default:
			return t;
		}
	}
}
