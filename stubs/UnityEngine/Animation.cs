// Stand-in for the engine's legacy Animation (with AnimationState, AnimationClip and WrapMode), written for this
// project from its callers. Nothing is animated: each named state keeps its speed and time, and its time runs
// with Time.time while it plays. A non-looping state stops once its time has passed the clip's end (or its
// start, played backwards). As the prefabs' assets would, an Animation has a default clip and a clip for each
// name the game asks for; clips made here have length 0, so their play ends at the next frame.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2 }

	public class AnimationClip : Object
	{
		public float frameRate { get; set; } = 60f;
		public float length { get; set; }
	}

	public class AnimationState
	{
		float _time, _speed = 1f, _syncedAt;
		internal bool playing;
		internal WrapMode wrapMode;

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
				_time += (Time.time - _syncedAt) * _speed;
				if (wrapMode != WrapMode.Loop && (_time > clip.length || _time < 0f))
				{
					playing = false;
					_time = 0f;
				}
			}
			_syncedAt = Time.time;
		}

		internal void Start() { Sync(); playing = true; }
		internal void Stop() { Sync(); playing = false; _time = 0f; }
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states;
		AnimationClip _clip;

		/// The default clip, played by Play().
		public AnimationClip clip
		{
			get { if (_clip == null) _clip = NewClip(gameObject != null ? gameObject.name : ""); return _clip; }
			set { _clip = value; }
		}

		public WrapMode wrapMode { get; set; }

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
			return true;
		}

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
				AnimationClip c = _clip != null && _clip.name == name ? _clip : NewClip(name);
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
