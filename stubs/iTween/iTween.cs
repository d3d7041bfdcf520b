// Stand-in for iTween, the tweening library, written for this project from its callers in src.
// Each tween is an iTween component added to the tweened object. It waits its "delay", then moves its value
// from where it is to its target over "time" seconds (default 1) in Update, with Time.deltaTime, shaped by the
// named ease type (default easeOutExpo), looping as "looptype" says, and sends "onstart", "onupdate" and
// "oncomplete" with SendMessage to their "...target" objects (by default the tweened object), with their
// "...params" (ValueTo's onupdate gets the value). Argument names, ease and loop names are read without regard
// to case. A new move, scale, rotation or shake tween on an object stops the one of the same kind running there.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, MoveAdd, Scale, Rotate, RotateAdd, Value, Shake }

	static readonly List<iTween> tweens = new List<iTween>();

	Kind kind;
	Hashtable args;
	string tweenName;
	float time, delay, waited, runningTime;
	EaseType easeType;
	LoopType loopType;
	bool running, reverse, stopped, paused;
	Vector3 from, to;
	Quaternion fromRotation;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveAdd); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

	/// Stops every tween.
	public static void Stop() { foreach (iTween t in tweens.ToArray()) t.Dispose(); }

	/// Stops the tweens on this object.
	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }

	/// Stops every tween of this name.
	public static void StopByName(string name) { foreach (iTween t in tweens.ToArray()) if (t.tweenName == name) t.Dispose(); }

	/// Stops the tweens of this name on this object.
	public static void StopByName(GameObject target, string name) { foreach (iTween t in target.GetComponents<iTween>()) if (t.tweenName == name) t.Dispose(); }

	/// Holds every running tween where it is until Resume.
	public static void Pause() { foreach (iTween t in tweens) t.paused = true; }
	public static void Resume() { foreach (iTween t in tweens) t.paused = false; }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.tweenName = tween.args["name"] as string;
		tween.time = tween.Float("time", 1f);
		tween.delay = tween.Float("delay", 0f);
		tween.easeType = tween.Named("easetype", EaseType.easeOutExpo);
		tween.loopType = tween.Named("looptype", LoopType.none);
	}

	void Awake() { tweens.Add(this); }
	void OnDestroy() { tweens.Remove(this); }

	void Update()
	{
		if (stopped || paused) return;
		float dt = Time.deltaTime;
		if (!running)
		{
			waited += dt;
			if (waited < delay) return;
			Begin();
			dt = 0f;
		}
		runningTime += reverse ? -dt : dt;
		float percentage = time <= 0f ? (reverse ? 0f : 1f) : Mathf.Clamp01(runningTime / time);
		Apply(percentage);
		if (kind != Kind.Value) Call("onupdate", null);
		if (reverse ? percentage > 0f : percentage < 1f) return;

		// one run is over
		if (kind == Kind.Shake) Place(from);
		if (loopType == LoopType.none) Dispose();
		else if (loopType == LoopType.loop) runningTime = 0f;
		else reverse = !reverse;
		Call("oncomplete", null);
	}

	// Takes the start values, stops a running tween of the same kind on this object, and sends onstart.
	void Begin()
	{
		running = true;
		Transform t = transform;
		switch (kind)
		{
		case Kind.Move:
			from = t.position;
			to = args.Contains("position") ? (Vector3)args["position"] : Axes(from);
			break;
		case Kind.MoveAdd:
			from = t.position;
			to = from + t.rotation * Axes(Vector3.zero);
			break;
		case Kind.Scale:
			from = t.localScale;
			to = Axes(from);
			break;
		case Kind.Rotate:
			from = t.eulerAngles;
			to = Axes(from);
			break;
		case Kind.RotateAdd:
			fromRotation = t.localRotation;
			to = Axes(Vector3.zero);
			break;
		case Kind.Shake:
			from = t.position;
			to = Axes(Vector3.zero);
			break;
		case Kind.Value:
			fromValue = Float("from", 0f);
			toValue = Float("to", 0f);
			break;
		}
		if (kind != Kind.Value)
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.running && !other.stopped && Group(other.kind) == Group(kind)) other.Dispose();
		Call("onstart", null);
	}

	static int Group(Kind k) { return k == Kind.MoveAdd ? (int)Kind.Move : k == Kind.RotateAdd ? (int)Kind.Rotate : (int)k; }

	void Apply(float percentage)
	{
		float e = Ease(easeType, percentage);
		switch (kind)
		{
		case Kind.Move:
		case Kind.MoveAdd:
			Place(from + (to - from) * e);
			break;
		case Kind.Scale:
			transform.localScale = from + (to - from) * e;
			break;
		case Kind.Rotate:
			transform.eulerAngles = from + (to - from) * e;
			break;
		case Kind.RotateAdd:
			transform.localRotation = fromRotation * Quaternion.Euler(to * e);
			break;
		case Kind.Shake:
			// a random offset within the amount, dying away as the shake runs
			float left = 1f - percentage;
			Place(from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * left);
			break;
		case Kind.Value:
			Call("onupdate", fromValue + (toValue - fromValue) * e);
			break;
		}
	}

	void Place(Vector3 position) { transform.position = position; }

	// The x, y and z arguments given, the others taken from rest.
	Vector3 Axes(Vector3 rest)
	{
		return new Vector3(Float("x", rest.x), Float("y", rest.y), Float("z", rest.z));
	}

	float Float(string key, float otherwise)
	{
		object v = args[key];
		return v == null ? otherwise : Convert.ToSingle(v);
	}

	T Named<T>(string key, T otherwise) where T : struct
	{
		object v = args[key];
		if (v is T) return (T)v;
		T parsed;
		return v is string && Enum.TryParse((string)v, true, out parsed) ? parsed : otherwise;
	}

	// Sends callback "on..." to its target with its params (or with value, for ValueTo's onupdate).
	void Call(string callback, object value)
	{
		string method = args[callback] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args.Contains(callback + "target") ? args[callback + "target"] as GameObject : gameObject;
		if (target == null) return;
		if (value == null) value = args[callback + "params"];
		if (value == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		tweens.Remove(this);
		Destroy(this);
	}

	// The ease curves, from 0 at the start to 1 at the end.
	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f;
		float u;
		switch (type)
		{
		case EaseType.linear: return t;
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return t * (2f - t);
		case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutCubic: u = t - 1f; return u * u * u + 1f;
		case EaseType.easeInOutCubic: u = 2f * t - 2f; return t < 0.5f ? 4f * t * t * t : 0.5f * u * u * u + 1f;
		case EaseType.easeInQuart: return t * t * t * t;
		case EaseType.easeOutQuart: u = t - 1f; return 1f - u * u * u * u;
		case EaseType.easeInOutQuart: u = t - 1f; return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u;
		case EaseType.easeInQuint: return t * t * t * t * t;
		case EaseType.easeOutQuint: u = t - 1f; return 1f + u * u * u * u * u;
		case EaseType.easeInOutQuint: u = t - 1f; return t < 0.5f ? 16f * t * t * t * t * t : 1f + 16f * u * u * u * u * u;
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
		case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		case EaseType.easeInOutExpo:
			if (t <= 0f || t >= 1f) return t;
			return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
		case EaseType.easeOutCirc: u = t - 1f; return Mathf.Sqrt(1f - u * u);
		case EaseType.easeInOutCirc:
			return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
		case EaseType.spring:
			return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * (float)Math.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		case EaseType.easeOutBounce: return Bounce(t);
		case EaseType.easeInBounce: return 1f - Bounce(1f - t);
		case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack: u = t - 1f; return 1f + u * u * ((s + 1f) * u + s);
		case EaseType.easeInOutBack:
			u = 2f * t - 2f;
			return t < 0.5f ? 2f * t * t * ((s2 + 1f) * 2f * t - s2) : (u * u * ((s2 + 1f) * u + s2) + 2f) / 2f;
		case EaseType.easeInElastic:
			if (t <= 0f || t >= 1f) return t;
			return -(float)Math.Pow(2, 10 * t - 10) * Mathf.Sin((10f * t - 10.75f) * (2f * Mathf.PI / 3f));
		case EaseType.easeOutElastic:
			if (t <= 0f || t >= 1f) return t;
			return (float)Math.Pow(2, -10 * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
		case EaseType.easeInOutElastic:
			if (t <= 0f || t >= 1f) return t;
			float w = Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f));
			return t < 0.5f ? -(float)Math.Pow(2, 20 * t - 10) * w / 2f : (float)Math.Pow(2, -20 * t + 10) * w / 2f + 1f;
		}
		return t;
	}

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
