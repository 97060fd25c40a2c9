// Stand-in of the Unity engine: Animation (clips by name, each plays once for its length) and AnimationClip.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// A clip with this name and length in seconds.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; private set; }
	}

	/// Plays one clip at a time, for the clip's length (scaled time).
	public class Animation : Behaviour
	{
		List<string> _names = new List<string>();
		List<AnimationClip> _clips = new List<AnimationClip>();
		[System.NonSerialized] AnimationClip _playing;
		[System.NonSerialized] float _time;

		public bool isPlaying { get { return _playing != null; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			_names.Add(newName);
			_clips.Add(clip);
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		public void CrossFade(string animation, float fadeLength)
		{
			int i = _names.IndexOf(animation);
			if (i < 0) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
			_playing = _clips[i];
			_time = 0f;
		}

		public void Stop() { _playing = null; }

		internal void Tick(float deltaTime)
		{
			if (_playing != null && (_time += deltaTime) >= _playing.length) _playing = null;
		}
	}
}
