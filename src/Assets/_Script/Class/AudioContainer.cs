using UnityEngine;
using System.Collections.Generic;

// The game's sound effects and music by name (silent placeholder clips), each made once.
public class AudioContainer
{
	private const float ClipLength = 1f;
	private const float MusicLength = 120f;

	private static Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
	private static Dictionary<string, AudioClip> _music = new Dictionary<string, AudioClip>();

	public static AudioClip getAudioClip(string name)
	{
		return getClip(_clips, name, ClipLength);
	}

	public static AudioClip getMusic(string name)
	{
		return getClip(_music, name, MusicLength);
	}

	private static AudioClip getClip(Dictionary<string, AudioClip> clips, string name, float length)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip))
		{
			clip = new AudioClip(name, length);
			clips.Add(name, clip);
		}
		return clip;
	}
}
