using UnityEngine;

// The pieces a scene file would hold: named objects, widgets, buttons, tweens and prefabs (kept under an inactive holder, as Unity keeps them out of the scene).
public static class Scene
{
	public static UIFont font;
	public static UIAtlas atlas;
	static Transform _prefabs;

	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	public static GameObject Hidden(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static GameObject Prefab(string name)
	{
		if (_prefabs == null)
			_prefabs = Hidden("Prefabs", null).transform;
		return Obj(name, _prefabs);
	}

	public static void ForgetPrefabs()
	{
		_prefabs = null;
	}

	public static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.font = font;
		label.text = text;
		return label;
	}

	public static UILabel Localized(string name, Transform parent, string key)
	{
		UILabel label = Label(name, parent, Localization.Localize(key));
		label.gameObject.AddComponent<UILocalizeWithFont>().key = key;
		return label;
	}

	public static T Sprite<T>(string name, Transform parent, string spriteName) where T : UISprite
	{
		T sprite = Add<T>(name, parent);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName)
	{
		return Sprite<UISprite>(name, parent, spriteName);
	}

	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<AudioSource>();
		return go;
	}

	public static GameObject Button(string name, Transform parent, GuiEvents.GuiEventType type)
	{
		GameObject go = Button(name, parent);
		go.AddComponent<GuiEvents>().guiEventType = type;
		return go;
	}

	public static T Tween<T>(GameObject go) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	public static UIButtonTween ButtonTween(GameObject go, GameObject target, GameObject receiver, string callWhenFinished)
	{
		UIButtonTween bt = go.AddComponent<UIButtonTween>();
		bt.tweenTarget = target;
		bt.eventReceiver = receiver;
		bt.callWhenFinished = callWhenFinished;
		return bt;
	}

	public static Renderer Mesh<T>(string name, Transform parent, params Material[] materials) where T : Renderer
	{
		T r = Add<T>(name, parent);
		r.sharedMaterials = materials.Length > 0 ? materials : new Material[] { new Material(name) };
		return r;
	}

	public static Renderer Mesh(string name, Transform parent)
	{
		return Mesh<MeshRenderer>(name, parent);
	}

	public static AnimationClip[] Clips(Animation anim, params string[] names)
	{
		AnimationClip[] clips = new AnimationClip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			clips[i] = new AnimationClip(names[i], 1f);
			anim.AddClip(clips[i], names[i]);
		}
		if (anim.clip == null && clips.Length > 0)
			anim.clip = clips[0];
		return clips;
	}

	public static Transform Point(string name, Transform parent, Vector3 localPosition)
	{
		Transform t = Obj(name, parent).transform;
		t.localPosition = localPosition;
		return t;
	}
}
