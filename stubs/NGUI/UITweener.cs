// Stand-in of the NGUI toolkit: UITweener with its easings, TweenColor, TweenScale, TweenTransform and UIButtonTween.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	/// <summary>
	/// There is no Loop style here, which NGUI's UITweener offers beside Once and PingPong.
	/// </summary>
	public enum Style { Once, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	internal System.Action<UITweener> onFinished;

	float _factor;
	bool _forward = true;
	bool _begun;
	float _wait;

	void Update()
	{
		// Scaled game time is used here, so a zero timeScale freezes every tween, while NGUI's
		// UITweener by default ignores the time scale.
		float delta = Time.deltaTime;
		if (!_begun)
		{
			_begun = true;
			_wait = delay;
		}
		if (_wait > 0f)
		{
			_wait -= delta;
			return;
		}
		_factor += (duration > 0f ? delta / duration : 1f) * (_forward ? 1f : -1f);
		if (style == Style.PingPong && (_factor > 1f || _factor < 0f))
		{
			_factor = _factor > 1f ? 2f - _factor : -_factor;
			_forward = !_forward;
		}
		if (style == Style.Once && (_forward ? _factor >= 1f : _factor <= 0f))
		{
			_factor = Mathf.Clamp01(_factor);
			Sample(_factor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(_factor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI); break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	// Lands at 1 in three shrinking hops.
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		_forward = forward;
		enabled = true;
	}

	public void Reset()
	{
		_begun = false;
		_factor = _forward ? 0f : 1f;
		Sample(_factor, false);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		// Unlike NGUI's Begin, this one does not clear style, eventReceiver, callWhenFinished or
		// onFinished, so a reused tween keeps its earlier PingPong style and finish calls.
		comp._begun = false;
		comp._forward = true;
		comp._factor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = Color.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = c;
		else if (renderer != null) renderer.material.color = c;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	bool _kept;
	Vector3 _pos;
	Quaternion _rot;
	Vector3 _scale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (!_kept)
		{
			_kept = true;
			_pos = transform.position;
			_rot = transform.rotation;
			_scale = transform.localScale;
		}
		transform.position = Vector3.Lerp(from != null ? from.position : _pos, to.position, factor);
		transform.rotation = Quaternion.Slerp(from != null ? from.rotation : _rot, to.rotation, factor);
		transform.localScale = Vector3.Lerp(from != null ? from.localScale : _scale, to.localScale, factor);
	}
}

public class UIButtonTween : MonoBehaviour
{
	public enum Direction { Reverse = -1, Forward = 1 }

	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;
	public GameObject eventReceiver;
	public string callWhenFinished;
	int _pending;

	void OnClick()
	{
		if (enabled) Play(true);
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) return;
		UITweener[] tweens = go.GetComponents<UITweener>();
		_pending = 0;
		foreach (UITweener tw in tweens)
		{
			tw.Play(playDirection == Direction.Forward ? forward : !forward);
			tw.onFinished = Finished;
			_pending++;
		}
	}

	void Finished(UITweener tw)
	{
		tw.onFinished = null;
		if (--_pending == 0 && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, tw, SendMessageOptions.DontRequireReceiver);
	}
}
