// Stand-in of the NGUI toolkit: NGUITools.PlaySound and TypewriterEffect.
using UnityEngine;

public static class NGUITools
{
	static AudioSource _source;

	public static AudioSource PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1f);
	}

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null) return null;
		if (_source == null) _source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		_source.clip = clip;
		_source.volume = volume;
		// Unlike NGUI's PlayOneShot at the listener, Play on this one shared source cuts off the
		// previous clip.
		_source.Play();
		return _source;
	}
}

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	UILabel _label;
	string _text;
	int _shown;
	float _wait;

	void OnEnable()
	{
		_label = GetComponent<UILabel>();
		_text = _label.text;
		_shown = 0;
		_wait = 0f;
		_label.text = "";
	}

	void Update()
	{
		_wait -= Time.deltaTime;
		while (_wait <= 0f && _shown < _text.Length)
		{
			_wait += 1f / Mathf.Max(1, charsPerSecond);
			_label.text = _text.Substring(0, ++_shown);
		}
		if (_shown >= _text.Length) Destroy(this);
	}
}
