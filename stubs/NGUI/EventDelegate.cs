// Stands in for NGUI (the UI toolkit): EventDelegate, the callback lists of buttons, toggles and sliders.
// Written for this project from its callers. A delegate calls either a C# callback or, as one set up in a prefab
// would, the named parameterless method of its target behaviour (any access level; an IEnumerator it returns runs
// as a coroutine of the target).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;
	bool mOneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			object result = m.Invoke(mTarget, null);
			if (result is IEnumerator) mTarget.StartCoroutine((IEnumerator)result);
			return;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	/// Adds the callback unless the list already holds it; a one-shot delegate leaves the list after it runs.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate d in list)
			if (d.mCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		del.mOneShot = oneShot;
		list.Add(del);
		return del;
	}

	/// Runs every delegate of the list in order; callbacks may change the list meanwhile.
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			d.Execute();
			if (d.mOneShot) list.Remove(d);
		}
	}
}
