// Stand-in for the NGUI interface kit: EventDelegate, UITweener and the position/scale/alpha/rotation/color tweens.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	/// <summary>Replaces the whole list with this one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback call)
	{
		if (list != null) list.Clear();
		return Add(list, call);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		EventDelegate d = new EventDelegate(call);
		if (list != null) list.Add(d);
		return d;
	}

	/// <summary>Runs the delegates the list holds now; one that a callback removes meanwhile is skipped,
	/// one that a callback adds waits for the next run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] now = list.ToArray();
		for (int i = 0; i < now.Length; i++)
			if (list.Contains(now[i])) now[i].Execute();
	}
}

/// <summary>
/// Runs in Update on game time: waits delay, then moves its factor 0..1 (or back) over duration and
/// applies from..to through animationCurve (linear without one). A Once tween ends at its end: it
/// disables itself and runs onFinished. Loop and PingPong never end. A tween whose from equals its
/// to leaves its target alone (a tween on a blank placeholder has no settings).
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	// Callbacks made in code do not survive a copy (Instantiate), as in Unity.
	[System.NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mDir = 1f;
	float mWait = 0f;
	bool mStarted = false;

	void Update()
	{
		Step(Time.deltaTime);
	}

	void Step(float delta)
	{
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
			mWait = 0f;
		}
		mFactor += mDir * delta / (duration > 0f ? duration : 0.001f);
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -mDir; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = -mDir; }
		}
		else if (delta > 0f && (mDir > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		float f = animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(factor) : factor;
		OnUpdate(f, isFinished);
	}

	/// <summary>Applies the value at factor f (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float f, bool isFinished);

	public void PlayForward() { Play(1f); }

	public void PlayReverse() { Play(-1f); }

	void Play(float dir)
	{
		mDir = dir;
		enabled = true;
		Step(0f);
	}

	/// <summary>Back to the start of the current direction, delay included.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	/// <summary>Gets or adds a T on go and restarts it as a Once tween over duration; onFinished stays.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T[] found = go.GetComponents<T>();
		T comp = found.Length > 0 ? found[0] : go.AddComponent<T>();
		comp.style = Style.Once;
		comp.animationCurve = null;
		comp.duration = duration;
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace = false;

	Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (from != to) value = from + (to - from) * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin(go, duration, pos, false);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (from != to) transform.localScale = from + (to - from) * f;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (from != to) transform.localRotation = Quaternion.Euler(from + (to - from) * f);
	}
}

/// <summary>Drives the alpha of the widgets and panels on its own object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (from == to) return;
		UIRect[] rects = GetComponents<UIRect>();
		for (int i = 0; i < rects.Length; i++) rects[i].alpha = from + (to - from) * f;
	}
}

/// <summary>Drives the color of the widgets on its own object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f, bool isFinished)
	{
		if (from == to) return;
		UIWidget[] ws = GetComponents<UIWidget>();
		for (int i = 0; i < ws.Length; i++) ws[i].color = Color.Lerp(from, to, f);
	}
}
