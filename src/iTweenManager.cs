/*
 * Wraps iTween in static calls that start value, scale, move and rotate tweens on a given
 * GameObject, or pause, resume and stop tweens. Each tween method packs its arguments into a
 * Hashtable keyed by iTween's option names and passes it to one iTween call. Shorter overloads
 * forward to longer ones, filling defaults as they go: an empty name, zero delay, LoopType.none,
 * or "linear" easing. Completion and update handlers are method names given as strings, sent to a
 * target object the caller supplies. The class keeps no state, so calls can come in any order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The class has only static methods and no fields, so it is used without creating an instance and
/// needs no component in the scene.
/// </summary>
public class iTweenManager {

	/// <summary>
	/// Pause all currently playing iTween instances.
	/// </summary>
	public static void Pause() {
		iTween.Pause ();
	}

	/// <summary>
	/// Restart pauses iTween instances.
	/// </summary>
	public static void Resume() {
		iTween.Resume ();
	}

	/// <summary>
	/// Stops all active iTweens from processing.
	/// </summary>
	public static void Stop() {
		iTween.Stop ();
	}

	/// <summary>
	/// Stop the specified target.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	public static void Stop(GameObject target) {
		// Stopping alone leaves the iTween components on the target, so each one is then
		// destroyed. After this, later tweens on the object start from a clean set of components.
		// Unity's Object.Destroy takes effect at the end of the frame, not at once.
		iTween.Stop (target);

		// GetComponents returns every iTween on the object, because one object may run several
		// tweens at once, such as a move and a rotate together.
		iTween[] tweenSystems = target.GetComponents<iTween> ();
		foreach ( iTween tweenComponent in tweenSystems ) {
			Object.Destroy(tweenComponent);
		}
	}

	/// <summary>
	/// Play an animation by value.
	/// </summary>
	/// <param name='f'>
	/// F.
	/// </param>
	/// <param name='t'>
	/// T.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	/// <param name='update'>
	/// Update.
	/// </param>
	/// <param name='easetype'>
	/// Easetype.
	/// </param>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public static void PlayWithHashTable(float f, float t, float duration, float delay, string update, string easetype, GameObject obj) {
		// An unnamed value tween gets the empty string as its name and then takes the same path as
		// the named overload.
		PlayWithHashTable (string.Empty, f, t, duration, delay, update, easetype, obj);
	}
	public static void PlayWithHashTable(string name, float f, float t, float duration, float delay, string update, string easetype, GameObject obj) {
		// Without a loop type the tween plays once (LoopType.none); the call then reaches the full
		// builder below.
		PlayWithHashTable (name, f, t, duration, delay, update, easetype, iTween.LoopType.none, obj);
	}
	public static void PlayWithHashTable(string name, float f, float t, float duration, float delay, string update, string easetype, iTween.LoopType looptype, GameObject obj) {
		// Every key is added once to a fresh table, so Hashtable.Add never meets a duplicate here.
		// The keys must match iTween's option names exactly, or the option is not applied.
		Hashtable hashtable = new Hashtable();
		hashtable.Add ("name", name);
		hashtable.Add ("from", f);
		hashtable.Add ("to", t);
		hashtable.Add ("time", duration);
		hashtable.Add ("delay", delay);
		// ValueTo changes nothing on obj by itself. iTween calls the method named by update each
		// step with the current value. For example, f=0, t=1, duration=0.5, delay=0.2 waits 0.2
		// seconds, then passes values from 0 up to 1 over half a second.
		hashtable.Add ("onupdate", update);
		hashtable.Add ("easetype", easetype);
		hashtable.Add ("looptype", looptype);
		// obj hosts the tween, and with no onupdatetarget key it also receives the update
		// messages.
		iTween.ValueTo (obj, hashtable);
	}
	public static void PlayWithHashTable(float f, float t, float duration, string update, string easetype, GameObject obj) {
		// Chain for this overload: the named seven-argument form, then the delay-taking form, then
		// the full builder above.
		PlayWithHashTable (string.Empty, f, t, duration, update, easetype, obj);
	}
	public static void PlayWithHashTable(string name, float f, float t, float duration, string update, string easetype, GameObject obj) {
		// The integer 0 becomes a float delay, which chooses the overload that takes a delay and
		// no callback.
		PlayWithHashTable (name, f, t, duration, 0, update, easetype, obj);
	}
	public static void PlayWithHashTable(float f, float t, float duration, float delay, string update, string easetype, GameObject obj, string callback, GameObject objCallback) {
		// Forwards with an empty name to the named form, which adds LoopType.none and reaches the
		// full builder with completion keys.
		PlayWithHashTable (string.Empty, f, t, duration, delay, update, easetype, obj, callback, objCallback);
	}
	public static void PlayWithHashTable(string name, float f, float t, float duration, float delay, string update, string easetype, GameObject obj, string callback, GameObject objCallback) {
		PlayWithHashTable (name, f, t, duration, delay, update, easetype, iTween.LoopType.none, obj, callback, objCallback);
	}
	public static void PlayWithHashTable(float from, float to, float time, float delay, string onupdate, string easetype, iTween.LoopType loopType, GameObject target, string oncomplete, GameObject oncompletetarget) {
		// Same as the overload above, but the caller picks the loop type. The parameter names
		// follow iTween's own keys.
		PlayWithHashTable (string.Empty, from, to, time, delay, onupdate, easetype, loopType, target, oncomplete, oncompletetarget);
	}
	/// <summary>
	/// Full builder for value tweens that report completion: the same keys as the builder without
	/// callbacks, plus the completion method name and the object that receives it.
	/// </summary>
	public static void PlayWithHashTable(string name, float f, float t, float duration, float delay, string update, string easetype, iTween.LoopType looptype, GameObject obj, string callback, GameObject objCallback) {
		Hashtable hashtable = new Hashtable();
		hashtable.Add ("name", name);
		hashtable.Add ("from", f);
		hashtable.Add ("to", t);
		hashtable.Add ("time", duration);
		hashtable.Add ("delay", delay);
		hashtable.Add ("onupdate", update);
		hashtable.Add ("easetype", easetype);
		hashtable.Add ("looptype", looptype);
		hashtable.Add ("oncomplete", callback);
		hashtable.Add ("oncompletetarget", objCallback);
		iTween.ValueTo (obj, hashtable);
	}
	public static void PlayWithHashTable(float f, float t, float duration, string update, string easetype, GameObject obj, string callback, GameObject objCallback ) {
		// Chain: named form without delay, then the named form with delay 0, then LoopType.none,
		// then the full builder above.
		PlayWithHashTable (string.Empty, f, t, duration, update, easetype, obj, callback, objCallback);
	}
	public static void PlayWithHashTable(string name, float f, float t, float duration, string update, string easetype, GameObject obj, string callback, GameObject objCallback) {
		// The completion keys pass through unchanged; only the delay is fixed at 0.
		PlayWithHashTable (name, f, t, duration, 0, update, easetype, obj, callback, objCallback);
	}

	/// <summary>
	/// Scale the object.
	/// </summary>
	/// <param name='x'>
	/// X.
	/// </param>
	/// <param name='y'>
	/// Y.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	/// <param name='looptype'>
	/// Looptype.
	/// </param>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public static void ScaleTo(float x, float y, float duration, float delay, iTween.LoopType looptype, GameObject obj, string callback, GameObject objCallback) {
		// Only x and y are given, so iTween leaves the z scale as it is. Easing is fixed to linear
		// here, and the caller chooses the loop type.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "easetype", "linear",
		                                 "delay", delay,
		                                 "looptype", looptype,
		                                 "oncomplete", callback,
		                                 "oncompletetarget", objCallback));
	}
	public static void ScaleTo(float x, float y, float duration, float delay, GameObject obj, string callback, GameObject objCallback, string update, GameObject updateTarget) {
		// Adds a per-step update message sent to updateTarget. It has no loop type, so the scale
		// plays once.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "easetype", "linear",
		                                 "delay", delay,
		                                 "oncomplete", callback,
		                                 "oncompletetarget", objCallback,
		                                 "onupdate", update,
		                                 "onupdatetarget", updateTarget));
	}
	public static void ScaleTo(float x, float y, float duration, float delay, GameObject obj, string callback, GameObject objCallback) {
		// Like the overload above, but without the update message.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "easetype", "linear",
		                                 "delay", delay,
		                                 "oncomplete", callback,
		                                 "oncompletetarget", objCallback));
	}
	public static void ScaleTo(float x, float y, float duration, GameObject obj, string callback, GameObject objCallback) {
		// Starts at once with no delay key. Easing is linear and a completion message is sent.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "easetype", "linear",
		                                 "oncomplete", callback,
		                                 "oncompletetarget", objCallback));
	}
	public static void ScaleTo(float x, float y, float duration, string type, GameObject obj) {
		// The easing comes from the caller as an iTween ease name. There is no delay and no
		// callback.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "easetype", type));
	}
	public static void ScaleTo(float x, float y, float duration, float delay, GameObject obj) {
		// Delayed linear scale with no completion message.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "delay", delay,
		                                 "easetype", "linear"));
	}
	public static void ScaleTo(float x, float y, float duration, string type, GameObject obj, string callback, GameObject objCallback) {
		// Caller-chosen easing with a completion message and no delay.
		iTween.ScaleTo (obj, iTween.Hash("x", x,
		                                 "y", y,
		                                 "time", duration,
		                                 "easetype", type,
		                                 "oncomplete", callback,
		                                 "oncompletetarget", objCallback));
	}
	public static void ScaleTo(float x, float y, float duration, GameObject obj) {
		// The simplest scale: linear, no delay and no callbacks.
		iTween.ScaleTo (obj, iTween.Hash ("x", x,
		                                  "y", y,
		                                  "time", duration,
		                                  "easetype", "linear"));
	}

	/// <summary>
	/// Moves to.
	/// </summary>
	/// <param name='vec'>
	/// Vector3.
	/// </param>
	/// <param name='duration'>
	/// Duration.
	/// </param>
	/// <param name='obj'>
	/// GameObject.
	/// </param>
	public static void MoveTo(Vector3 vec, float duration, GameObject obj) {
		// Uses iTween's short MoveTo form, so easing and the other options keep iTween's own
		// defaults rather than "linear".
		iTween.MoveTo (obj, vec, duration);
	}
	public static void MoveTo(float y, float duration, GameObject obj) {
		// Fills in linear easing and forwards to the y-only overload below.
		MoveTo (y, duration, obj, "linear");
	}
	public static void MoveTo(float y, float duration, GameObject obj, string easetype, string callback, GameObject objCallback) {
		// Only y is animated; the x and z positions stay where they are.
		iTween.MoveTo (obj, iTween.Hash("y", y,
		                                "time", duration,
		                                "easetype", easetype,
		                                "oncomplete", callback,
		                                "oncompletetarget", objCallback));
	}
	public static void MoveTo(float y, float duration, GameObject obj, string easetype) {
		iTween.MoveTo (obj, iTween.Hash("y", y,
		                                "time", duration,
		                                "easetype", easetype));
	}
	/// <summary>
	/// Moves along x alone, with no delay or callback.
	/// </summary>
	public static void MoveToX(float x, float duration, GameObject obj, string easetype) {
		iTween.MoveTo (obj, iTween.Hash("x", x,
		                                "time", duration,
		                                "easetype", easetype));
	}
	public static void MoveToX(float x, float duration, float delay, GameObject obj, string easetype) {
		iTween.MoveTo (obj, iTween.Hash("x", x,
		                                "time", duration,
		                                "delay", delay,
		                                "easetype", easetype));
	}
	public static void MoveToX(float x, float duration, GameObject obj, string easetype, string callback, GameObject objCallback) {
		// A zero delay makes this the immediate form of the delayed overload below.
		MoveToX(x, duration, 0, obj, easetype, callback, objCallback);
	}
	public static void MoveToX(float x, float duration, float delay, GameObject obj, string easetype, string callback, GameObject objCallback) {
		iTween.MoveTo (obj, iTween.Hash("x", x,
		                                "time", duration,
		                                "delay", delay,
		                                "easetype", easetype,
		                                "oncomplete", callback,
		                                "oncompletetarget", objCallback));
	}
	public static void MoveToY(float y, float duration, GameObject obj, string easetype, string callback, GameObject objCallback) {
		// When either the method name or its target is null, the completion keys are left out and
		// the move runs without a completion message. For example, MoveToY(2, 1, obj, "linear",
		// "Done", null) takes this branch.
		if ( callback == null || objCallback == null ) {
			iTween.MoveTo (obj, iTween.Hash("y", y,
			                                "time", duration,
			                                "easetype", easetype));
		} else {
			iTween.MoveTo (obj, iTween.Hash("y", y,
			                                "time", duration,
			                                "easetype", easetype,
			                                "oncomplete", callback,
			                                "oncompletetarget", objCallback));
		}
	}
	/// <summary>
	/// Moves along z alone, with linear easing and no delay.
	/// </summary>
	public static void MoveToZ(float z, float duration, GameObject obj) {
		iTween.MoveTo (obj, iTween.Hash("z", z,
		                                "time", duration,
		                                "easetype", "linear"));
	}
	public static void MoveToZ(float z, float duration, float delay, GameObject obj, string easetype) {
		iTween.MoveTo (obj, iTween.Hash("z", z,
		                                "time", duration,
		                                "delay", delay,
		                                "easetype", easetype));
	}
	public static void MoveToZ(float z, float duration, GameObject obj, string easetype, string callback, GameObject objCallback) {
		// Same rule as MoveToY: the completion keys are added only when both the method name and
		// its target are non-null.
		if ( callback == null || objCallback == null ) {
			iTween.MoveTo (obj, iTween.Hash("z", z,
			                                "time", duration,
			                                "easetype", easetype));
		} else {
			iTween.MoveTo (obj, iTween.Hash("z", z,
			                                "time", duration,
			                                "easetype", easetype,
			                                "oncomplete", callback,
			                                "oncompletetarget", objCallback));
		}
	}
	/// <summary>
	/// Unlike the shorter MoveToY, this overload adds the completion keys whatever their values,
	/// and it also takes a delay.
	/// </summary>
	public static void MoveToY(float y, float duration, float delay, GameObject obj, string easetype, string callback, GameObject objCallback) {
		iTween.MoveTo (obj, iTween.Hash("y", y,
		                                "time", duration,
		                                "delay", delay, 
		                                "easetype", easetype,
		                                "oncomplete", callback,
		                                "oncompletetarget", objCallback));
	}
	/// <summary>
	/// Moves x and y together; z is left unchanged.
	/// </summary>
	public static void MoveToXY(float x, float y, float duration, float delay, GameObject obj, string easetype) {
		iTween.MoveTo (obj, iTween.Hash("x", x,
		                                "y", y,
		                                "time", duration,
		                                "delay", delay, 
		                                "easetype", easetype));
	}
	/// <summary>
	/// Adds a completion message to the two-axis move.
	/// </summary>
	public static void MoveToXY(float x, float y, float duration, float delay, GameObject obj, string easetype, string callback, GameObject objCallback) {
		iTween.MoveTo (obj, iTween.Hash("x", x,
		                                "y", y,
		                                "time", duration,
		                                "delay", delay, 
		                                "easetype", easetype,
		                                "oncomplete", callback,
		                                "oncompletetarget", objCallback));
	}
	/// <summary>
	/// MoveAdd shifts the object by an amount rather than to a position. An object at x=1 given x=2
	/// ends at x=3.
	/// </summary>
	public static void MoveAddX(float x, float duration, GameObject obj, string easetype) {
		iTween.MoveAdd (obj, iTween.Hash("x", x,
		                                "time", duration,
		                                "easetype", easetype));
	}
	/// <summary>
	/// Relative move along y only, starting at once.
	/// </summary>
	public static void MoveAddY(float y, float duration, GameObject obj, string easetype) {
		iTween.MoveAdd (obj, iTween.Hash("y", y,
		                                 "time", duration,
		                                 "easetype", easetype));
	}
	/// <summary>
	/// Relative move along z only.
	/// </summary>
	public static void MoveAddZ(float z, float duration, GameObject obj, string easetype) {
		iTween.MoveAdd (obj, iTween.Hash("z", z,
											"time", duration,
											"easetype", easetype));
	}
	/// <summary>
	/// Delayed form of the relative y move.
	/// </summary>
	public static void MoveAddY(float y, float duration, float delay, GameObject obj, string easetype) {
		iTween.MoveAdd (obj, iTween.Hash("y", y,
		                                 "time", duration,
		                                 "delay", delay,
		                                 "easetype", easetype));
	}
	/// <summary>
	/// RotateAdd turns the object by z degrees from its current angle. An object at 30 degrees
	/// given z=90 ends at 120.
	/// </summary>
	public static void RotateAddZ(float z, float duration, float delay, GameObject obj, string easetype) {
		iTween.RotateAdd (obj, iTween.Hash("z", z,
		                                   "time", duration,
		                                   "delay", delay,
		                                   "easetype", easetype));
	}
	/// <summary>
	/// Adds a completion message; here the target parameter is named objCallBack.
	/// </summary>
	public static void RotateAddZ(float z, float duration, float delay, GameObject obj, string easetype, string callback, GameObject objCallBack) {
		iTween.RotateAdd (obj, iTween.Hash("z", z,
		                                   "time", duration,
		                                   "delay", delay,
		                                   "easetype", easetype,
		                                   "oncomplete", callback,
		                                   "oncompletetarget", objCallBack));
	}
	/// <summary>
	/// RotateTo turns to an absolute x angle, not by an offset. The loop type lets the rotation
	/// repeat or ping-pong.
	/// </summary>
	public static void RotateToX(float x, float duration, float delay, iTween.LoopType looptype, GameObject obj, string easetype, string callback, GameObject objCallBack) {
		iTween.RotateTo (obj, iTween.Hash("x", x,
		                                   "time", duration,
		                                   "delay", delay,
		                                   "looptype", looptype,
		                                   "easetype", easetype,
		                                   "oncomplete", callback,
		                                   "oncompletetarget", objCallBack));
	}
	/// <summary>
	/// Absolute y rotation with looping and no completion message.
	/// </summary>
	public static void RotateToY(float y, float duration, float delay, iTween.LoopType looptype, GameObject obj, string easetype) {
		iTween.RotateTo (obj, iTween.Hash("y", y,
		                                   "time", duration,
		                                   "delay", delay,
		                                   "looptype", looptype,
		                                   "easetype", easetype));
	}
	/// <summary>
	/// The same absolute y rotation with a completion message.
	/// </summary>
	public static void RotateToY(float y, float duration, float delay, iTween.LoopType looptype, GameObject obj, string easetype, string callback, GameObject objCallBack) {
		iTween.RotateTo (obj, iTween.Hash("y", y,
		                                   "time", duration,
		                                   "delay", delay,
		                                   "looptype", looptype,
		                                   "easetype", easetype,
		                                   "oncomplete", callback,
		                                   "oncompletetarget", objCallBack));
	}
	public static void RotateToZ(float z, float duration, GameObject obj) {
		// Passes null for the callback and its target, so the call always takes the branch below
		// that omits the completion keys. It uses zero delay, no looping and linear easing.
		RotateToZ (z, duration, 0, iTween.LoopType.none, obj, "linear", null, null);
	}
	public static void RotateToZ(float z, float duration, float delay, iTween.LoopType looptype, GameObject obj, string easetype, string callback, GameObject objCallBack) {
		// As in MoveToY, a missing method name or missing target drops both completion keys, and
		// the rotation runs without reporting its end.
		if ( callback == null || objCallBack == null ) {
			iTween.RotateTo (obj, iTween.Hash("z", z,
			                                   "time", duration,
			                                   "delay", delay,
			                                   "looptype", looptype,
			                                   "easetype", easetype));
		} else {
		iTween.RotateTo (obj, iTween.Hash("z", z,
		                                   "time", duration,
		                                   "delay", delay,
		                                   "looptype", looptype,
		                                   "easetype", easetype,
		                                   "oncomplete", callback,
		                                   "oncompletetarget", objCallBack));
		}
	}
}
