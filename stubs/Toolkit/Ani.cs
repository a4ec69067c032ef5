// Stands in for the GUI-quad widget toolkit's tween (Ani): the animation modes and easing types the
// scripts name, and the tween a widget runs after AnimateTo + StartAnimation. State only, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ani
{
	public enum Animate { OneShot }

	public enum AnimationEasingType { LinearEasing, SinusoidalEasing, BounceEasing }

	float duration;
	float time;
	GameObject target;
	string callback;
	object arg;
	AnimationEasingType easing = AnimationEasingType.LinearEasing;
	List<string> keys = new List<string>();
	List<object> from = new List<object>();
	List<object> to = new List<object>();

	public bool Running { get; private set; }

	// args: key, value, key, value, ... with "easing", AnimationEasingType among them.
	public Ani(float duration, GameObject target, string callback, object arg, object[] args)
	{
		this.duration = duration;
		this.target = target;
		this.callback = callback;
		this.arg = arg;
		for (int i = 0; args != null && i + 1 < args.Length; i += 2)
		{
			string key = args[i] as string;
			if (key == "easing")
				easing = (AnimationEasingType)args[i + 1];
			else
			{
				keys.Add(key);
				to.Add(args[i + 1]);
			}
		}
	}

	public void Start(Func<string, object> get)
	{
		from.Clear();
		foreach (string key in keys)
			from.Add(get(key));
		time = 0;
		Running = true;
	}

	public void Stop()
	{
		Running = false;
	}

	// Advances by dt (scaled seconds); at the end sets the targets exactly and sends the callback.
	public void Step(float dt, Action<string, object> set)
	{
		if (!Running)
			return;
		time += dt;
		float t = duration <= 0 || time >= duration ? 1 : time / duration;
		float e = Ease(t);
		for (int i = 0; i < keys.Count; i++)
			set(keys[i], t >= 1 ? to[i] : Lerp(from[i], to[i], e));
		if (t < 1)
			return;
		Running = false;
		if (target != null && !string.IsNullOrEmpty(callback))
		{
			if (arg == null)
				target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
			else
				target.SendMessage(callback, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Ease(float t)
	{
		switch (easing)
		{
			case AnimationEasingType.SinusoidalEasing:
				return (float)(0.5 - 0.5 * Math.Cos(Math.PI * t));
			case AnimationEasingType.BounceEasing:
				if (t < 1 / 2.75f)
					return 7.5625f * t * t;
				if (t < 2 / 2.75f)
				{
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if (t < 2.5f / 2.75f)
				{
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}

	static float L(float a, float b, float e)
	{
		return a + (b - a) * e;
	}

	static object Lerp(object a, object b, float e)
	{
		if (a is Vector2 && b is Vector2)
		{
			Vector2 p = (Vector2)a, q = (Vector2)b;
			return new Vector2(L(p.x, q.x, e), L(p.y, q.y, e));
		}
		if (a is Vector3 && b is Vector3)
		{
			Vector3 p = (Vector3)a, q = (Vector3)b;
			return new Vector3(L(p.x, q.x, e), L(p.y, q.y, e), L(p.z, q.z, e));
		}
		if (a is Color && b is Color)
		{
			Color p = (Color)a, q = (Color)b;
			return new Color(L(p.r, q.r, e), L(p.g, q.g, e), L(p.b, q.b, e), L(p.a, q.a, e));
		}
		if (a is float)
			return L((float)a, Convert.ToSingle(b), e);
		return b;
	}
}
