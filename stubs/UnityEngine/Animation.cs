// Stand-in for the engine's legacy Animation (with AnimationState, AnimationClip and WrapMode), written for this
// project from its callers. Nothing is animated: each named state keeps its speed and time, and its time runs
// with Time.time while it plays. A non-looping state stops once its time has passed the clip's end (or its
// start, played backwards). As the prefabs' assets would, an Animation has a default clip and a clip for each
// name the game asks for; clips made here have length 0, so their play ends at the next frame. A clip that the
// prefab's asset holds (Animation.AddClip in a prefab setup) has its length and its animation events: as a
// playing state's time passes an event (forwards, or backwards when played so), the event's function is sent
// (SendMessage) to the animation's object, in the frame's animation step (EngineLoop.RunFrame calls Animation.Tick
// after the coroutines).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2 }

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class AnimationClip : Object
	{
		AnimationEvent[] _events = new AnimationEvent[0];
		public float frameRate { get; set; } = 60f;
		public float length { get; set; }
		public AnimationEvent[] events { get { return (AnimationEvent[])_events.Clone(); } set { _events = value ?? new AnimationEvent[0]; } }
		public void AddEvent(AnimationEvent evt)
		{
			Array.Resize(ref _events, _events.Length + 1);
			_events[_events.Length - 1] = evt;
		}
	}

	public class AnimationState
	{
		float _time, _speed = 1f, _syncedAt;
		internal bool playing;
		internal WrapMode wrapMode;
		// the events passed since the last animation step, sent by Animation.Tick
		internal readonly List<string> passed = new List<string>();

		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; private set; }
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float speed { get { Sync(); return _speed; } set { Sync(); _speed = value; } }
		public float time { get { Sync(); return _time; } set { Sync(); _time = value; } }

		// Brings the time up to Time.time; a non-looping state that has run past its end stops and rewinds.
		internal void Sync()
		{
			if (playing)
			{
				float from = _time;
				_time += (Time.time - _syncedAt) * _speed;
				foreach (AnimationEvent e in clip.events)
					if (_speed >= 0f ? e.time <= _time && (e.time > from || e.time == 0f && from == 0f && !started) : e.time >= _time && e.time < from) passed.Add(e.functionName);
				started = true;
				if (wrapMode != WrapMode.Loop && (_time > clip.length || _time < 0f))
				{
					playing = false;
					_time = 0f;
				}
			}
			_syncedAt = Time.time;
		}

		bool started;
		internal void Start() { Sync(); playing = true; started = false; }
		internal void Stop() { Sync(); playing = false; _time = 0f; }
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states;
		AnimationClip _clip;
		// the clips the asset holds besides the default one
		List<AnimationClip> clips = new List<AnimationClip>();
		static readonly List<Animation> playingAnimations = new List<Animation>();

		/// The default clip, played by Play().
		public AnimationClip clip
		{
			get { if (_clip == null) _clip = NewClip(gameObject != null ? gameObject.name : ""); return _clip; }
			set { _clip = value; }
		}

		public WrapMode wrapMode { get; set; }
		/// Plays the default clip once its object is first active (off unless the prefab's asset sets it; EngineLoop starts it).
		public bool playAutomatically { get; set; }
		[NonSerialized] internal bool autoPlayed;

		public AnimationState this[string name] { get { return State(name); } }

		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool isPlaying
		{
			get
			{
				if (states == null) return false;
				foreach (AnimationState s in states.Values) { s.Sync(); if (s.playing) return true; }
				return false;
			}
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState played = State(animation);
			foreach (AnimationState s in states.Values) if (s != played && s.playing) s.Stop();
			played.Sync();
			played.wrapMode = wrapMode;
			if (!played.playing) played.Start();
			if (!playingAnimations.Contains(this)) playingAnimations.Add(this);
			return true;
		}

		/// Adds a clip under the name given, as the asset holds it (a copy with the same length and events).
		public void AddClip(AnimationClip clip, string newName)
		{
			var c = NewClip(newName);
			c.frameRate = clip.frameRate;
			c.length = clip.length;
			c.events = clip.events;
			clips.RemoveAll(x => x.name == newName);
			clips.Add(c);
		}

		// The frame's animation step: every playing state catches up with Time.time and the events it passed
		// are sent to the animation's object (when it is active and enabled).
		internal static void Tick()
		{
			foreach (Animation a in playingAnimations.ToArray())
			{
				bool live = !a.destroyed && a.states != null;
				var fire = new List<string>();
				if (live)
					foreach (AnimationState s in a.states.Values)
					{
						s.Sync();
						fire.AddRange(s.passed);
						s.passed.Clear();
					}
				if (!live || !a.isPlaying) playingAnimations.Remove(a);
				if (live && a.isActiveAndEnabled)
					foreach (string f in fire) a.gameObject.SendMessage(f, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void Clear() { playingAnimations.Clear(); }

		public void Stop()
		{
			if (states == null) return;
			foreach (AnimationState s in states.Values) s.Stop();
		}

		public void Stop(string name) { State(name).Stop(); }

		AnimationState State(string name)
		{
			if (states == null) states = new Dictionary<string, AnimationState>();
			AnimationState s;
			if (!states.TryGetValue(name, out s))
			{
				AnimationClip c = _clip != null && _clip.name == name ? _clip : clips.Find(x => x.name == name) ?? NewClip(name);
				s = new AnimationState(c);
				states[name] = s;
			}
			return s;
		}

		static AnimationClip NewClip(string name)
		{
			var c = new AnimationClip();
			c.name = name;
			return c;
		}
	}
}
