using UnityEngine;

// The game's sound effects and music by name, loaded from Resources/Sounds and Resources/Music.
public class AudioContainer
{
	public static AudioClip getAudioClip(string name)
	{
		return load("Sounds/", name);
	}

	public static AudioClip getMusic(string name)
	{
		return load("Music/", name);
	}

	private static AudioClip load(string folder, string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return Resources.Load(folder + name) as AudioClip;
	}
}
