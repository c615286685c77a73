// Plain stand-in for the LeanTween tweening library, written for this project from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public class LTBezierPath
{
	public Vector3[] pts;

	public LTBezierPath(Vector3[] pts)
	{
		this.pts = pts;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		Host.Frame += Tick;
		Host.Resetting += () => {
			foreach (LTDescr d in tweens) d.done = true;
			tweens.Clear();
		};
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, LTDescr.Kind.Move, to, time));
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = move(gameObject, to, time);
		d.local = true;
		return d;
	}

	// Along a path in the parent's space.
	public static LTDescr moveLocal(GameObject gameObject, Vector3[] path, float time)
	{
		LTDescr d = new LTDescr(gameObject, LTDescr.Kind.Path, Vector3.zero, time);
		d.path = path;
		return Add(d);
	}

	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in tweens)
			if (d.gameObject == gameObject) d.done = true;
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(gameObject, LTDescr.Kind.LocalY, new Vector3(0, to, 0), time));
	}

	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(gameObject, LTDescr.Kind.LocalZ, new Vector3(0, 0, to), time));
	}

	public static LTDescr rotateX(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(gameObject, LTDescr.Kind.RotateX, new Vector3(to, 0, 0), time));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(gameObject, LTDescr.Kind.Scale, to, time));
	}

	static LTDescr Add(LTDescr d)
	{
		tweens.Add(d);
		return d;
	}

	// Tweens added during this frame start ticking in the next one.
	static void Tick()
	{
		float dt = Time.deltaTime;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.done) continue;
			if (d.gameObject == null) d.done = true;
			else d.Update(dt);
		}
		tweens.RemoveAll(d => d.done);
	}
}

public class LTDescr
{
	internal enum Kind { Move, Path, LocalY, LocalZ, RotateX, Scale }

	internal readonly GameObject gameObject;
	internal Vector3[] path;
	internal bool done, local;
	readonly Kind kind;
	readonly float time;
	Vector3 from, to;
	float delay, passed;
	int loops = 1;
	bool started, orientToPath;
	LeanTweenType ease = LeanTweenType.linear;
	Action onComplete;

	internal LTDescr(GameObject gameObject, Kind kind, Vector3 to, float time)
	{
		this.gameObject = gameObject;
		this.kind = kind;
		this.to = to;
		this.time = time;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setEase(LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setOrientToPath(bool orientToPath)
	{
		this.orientToPath = orientToPath;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setRepeat(int repeat)
	{
		// A count of 1 or less runs one pass here, while LeanTween takes -1 as repeating forever.
		loops = repeat;
		return this;
	}

	// Each loop restarts from the start value: the only loop kind this stand-in has.
	public LTDescr setLoopClamp()
	{
		return this;
	}

	internal void Update(float dt)
	{
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0) return;
			dt = -delay;
			delay = 0;
		}
		if (!started)
		{
			Begin();
			started = true;
		}
		passed += dt;
		if (time > 0)
		{
			while (passed >= time && loops > 1)
			{
				passed -= time;
				loops--;
			}
		}
		if (time <= 0 || passed >= time)
		{
			Apply(1);
			done = true;
			if (onComplete != null) onComplete();
			return;
		}
		float t = passed / time;
		Apply(ease == LeanTweenType.easeOutQuad ? 1 - (1 - t) * (1 - t) : t);
	}

	void Begin()
	{
		Transform tr = gameObject.transform;
		switch (kind)
		{
			case Kind.Move: from = local ? tr.localPosition : tr.position; break;
			case Kind.LocalY:
			case Kind.LocalZ: from = tr.localPosition; break;
			case Kind.RotateX:
				from = tr.eulerAngles;
				to = new Vector3(to.x, from.y, from.z);
				break;
			case Kind.Scale: from = tr.localScale; break;
		}
	}

	void Apply(float e)
	{
		Transform tr = gameObject.transform;
		switch (kind)
		{
			case Kind.Move:
				if (local) tr.localPosition = Lerp(from, to, e);
				else tr.position = Lerp(from, to, e);
				break;
			case Kind.LocalY:
				Vector3 y = tr.localPosition;
				y.y = from.y + (to.y - from.y) * e;
				tr.localPosition = y;
				break;
			case Kind.LocalZ:
				Vector3 z = tr.localPosition;
				z.z = from.z + (to.z - from.z) * e;
				tr.localPosition = z;
				break;
			case Kind.RotateX: tr.eulerAngles = Lerp(from, to, e); break;
			case Kind.Scale: tr.localScale = Lerp(from, to, e); break;
			case Kind.Path: ApplyPath(tr, e); break;
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float e)
	{
		return a + (b - a) * e;
	}

	// Cubic Bezier over groups of four points, each group taking an equal share of the time.
	void ApplyPath(Transform tr, float e)
	{
		int segments = path.Length / 4;
		float u = e * segments;
		int i = Math.Min((int)u, segments - 1);
		float t = u - i;
		float s = 1 - t;
		Vector3 p0 = path[i * 4], p1 = path[i * 4 + 1], p2 = path[i * 4 + 2], p3 = path[i * 4 + 3];
		tr.localPosition = p0 * (s * s * s) + p1 * (3 * s * s * t) + p2 * (3 * s * t * t) + p3 * (t * t * t);
		if (orientToPath)
		{
			Vector3 dir = (p1 - p0) * (3 * s * s) + (p2 - p1) * (6 * s * t) + (p3 - p2) * (3 * t * t);
			if (dir != Vector3.zero) tr.localRotation = Quaternion.LookRotation(dir);
		}
	}
}
