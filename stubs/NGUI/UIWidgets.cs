// Stand-in of the NGUI toolkit: widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture), UIAtlas, UIFont, UIPanel.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public UIFont font;
	string _text = "";

	public string text
	{
		get { return _text; }
		set { if (value != null) _text = value; }
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sprite != null) transform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, 1f);
	}
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	public Material material;
	Texture _mainTexture;

	public Texture mainTexture
	{
		get { return material != null ? material.mainTexture : _mainTexture; }
		set
		{
			_mainTexture = value;
			if (material != null) material.mainTexture = value;
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer;
		public Rect inner;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string spriteName)
	{
		foreach (Sprite sprite in spriteList)
			if (sprite.name == spriteName) return sprite;
		return null;
	}
}

public class UIFont : MonoBehaviour
{
	/// <summary>
	/// Here it is only a stored reference, while NGUI's UIFont hands its glyphs and sizes on to the
	/// replacement.
	/// </summary>
	public UIFont replacement;
}

public class UIPanel : MonoBehaviour
{
}
