// Stand-in of the Unity engine: Animation (clips by name that play for their length), AnimationState and AnimationClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationClip : Object
	{
		public WrapMode wrapMode;

		public AnimationClip() { }
		/// A clip with this name and length in seconds.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; private set; }
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;
		public bool enabled;

		public float length { get { return clip.length; } }
	}

	/// Plays one clip at a time; a clip that does not loop stops at its end and the queued one follows.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> _states = new List<AnimationState>();
		[NonSerialized] List<string> _queue = new List<string>();
		[NonSerialized] AnimationState _current;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in _states) if (s.name == name) return s;
				if (clip != null && clip.name == name) { AddClip(clip, name); return this[name]; }
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			_states.RemoveAll(s => s.name == newName);
			_states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
		}

		public bool isPlaying { get { return _current != null; } }
		public bool IsPlaying(string name) { return _current != null && _current.name == name; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			if (_current != null) _current.enabled = false;
			_queue.Clear();
			s.time = 0f;
			s.enabled = true;
			_current = s;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public AnimationState PlayQueued(string animation)
		{
			if (_current == null) Play(animation); else _queue.Add(animation);
			return this[animation];
		}

		public void Stop()
		{
			if (_current != null) _current.enabled = false;
			_current = null;
			_queue.Clear();
		}

		internal void Tick(float deltaTime)
		{
			if (_current == null) return;
			_current.time += deltaTime * _current.speed;
			WrapMode mode = _current.wrapMode != WrapMode.Default ? _current.wrapMode : wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || _current.time < _current.length) return;
			_current.enabled = false;
			_current = null;
			if (_queue.Count > 0)
			{
				string next = _queue[0];
				List<string> rest = _queue.GetRange(1, _queue.Count - 1);
				Play(next);
				_queue.AddRange(rest);
			}
		}
	}
}
