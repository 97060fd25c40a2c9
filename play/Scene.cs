/*
 * Builds scene content from code: every helper makes a named GameObject through Obj, so parenting
 * is done in one place, then adds components and fills their fields. Label, Localized and Sprite
 * read the static font and atlas at each call, so those must be assigned first. Prefab parents its
 * objects under one inactive holder made on first use, and Model builds on Prefab by adding a mesh
 * child.
 */
using UnityEngine;

// The pieces a scene file would hold: named objects, widgets, buttons, tweens and prefabs (kept under an inactive holder, as Unity keeps them out of the scene).
public static class Scene
{
	public static UIFont font;
	public static UIAtlas atlas;
	/// <summary>
	/// Made by the first Prefab call and reused; being inactive, it keeps every child inactive in
	/// the hierarchy.
	/// </summary>
	static Transform _prefabs;

	public static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// With a null parent the object stays at the scene root.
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

	public static Transform Point(string name, Transform parent, Vector3 localPosition)
	{
		Transform t = Obj(name, parent).transform;
		t.localPosition = localPosition;
		return t;
	}

	public static GameObject Prefab(string name)
	{
		if (_prefabs == null)
			_prefabs = Hidden("Prefabs", null).transform;
		return Obj(name, _prefabs);
	}

	public static GameObject Model(string name)
	{
		GameObject model = Prefab(name);
		Mesh("mesh", model.transform);
		return model;
	}

	public static UILabel Label(string name, Transform parent, string text = "")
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

	public static T Sprite<T>(string name, Transform parent, string spriteName = "") where T : UISprite
	{
		T sprite = Add<T>(name, parent);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName = "")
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

	public static void Buttons(Transform parent, params object[] namesAndEvents)
	{
		// Reads the array in pairs, name then event type: ("A", t1, "B", t2) makes two buttons.
		// The length must be even, or the last name reads past the end and throws; a wrong type in
		// a slot throws on the cast.
		for (int i = 0; i < namesAndEvents.Length; i += 2)
			Button((string)namesAndEvents[i], parent, (GuiEvents.GuiEventType)namesAndEvents[i + 1]);
	}

	public static T Tween<T>(GameObject go) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		// Disabled so the tween does not start by itself as soon as it is added.
		tween.enabled = false;
		return tween;
	}

	public static UIButtonTween ButtonTween(GameObject go, GameObject target = null, GameObject receiver = null, string callWhenFinished = null)
	{
		UIButtonTween bt = go.AddComponent<UIButtonTween>();
		bt.tweenTarget = target;
		bt.eventReceiver = receiver;
		bt.callWhenFinished = callWhenFinished;
		return bt;
	}

	public static Renderer Mesh(string name, Transform parent)
	{
		Renderer r = Add<MeshRenderer>(name, parent);
		r.sharedMaterial = new Material(name);
		return r;
	}

	public static AnimationClip[] Clips(Animation anim, params string[] names)
	{
		AnimationClip[] clips = new AnimationClip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			clips[i] = new AnimationClip(names[i], 1f);
			// Each clip is registered under its own name, and the returned array keeps the order
			// of names.
			anim.AddClip(clips[i], names[i]);
		}
		return clips;
	}
}
