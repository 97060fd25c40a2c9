// Stand-in of the Unity engine: sound as placeholders that keep state (AudioSource plays for its clip's length, AudioClip).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// A silent clip: its length in seconds is all it has.
		public float length { get; internal set; }
	}

	/// Playing follows the host's clock: it stops after the clip's length (scaled by pitch) unless it loops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[System.NonSerialized] bool _playing;
		[System.NonSerialized] float _startedAt;

		public bool isPlaying { get { return _playing && clip != null && (loop || (Time.realtimeSinceStartup - _startedAt) * pitch < clip.length); } }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }

		public void Play() { _playing = true; _startedAt = Time.realtimeSinceStartup; }
		public void Stop() { _playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
