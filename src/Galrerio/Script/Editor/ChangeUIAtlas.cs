/*
 * Editor helper, run from the component's context menu, that retargets sprites and labels in the
 * open scene. Change Atlas and Change Font move every active UISprite or UILabel from the "from"
 * asset to the "to" asset, then log how many moved and how many did not. The two checking commands
 * count active sprites and labels per atlas or font name and log each total.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AtlasClass{
	public UIAtlas from;
	public UIAtlas to;
}
[System.Serializable]
public class FontClass{
	public UIFont from;
	public UIFont to;
}

public class ChangeUIAtlas : MonoBehaviour {
	
	public AtlasClass atlasClass;
	public FontClass fontClass;
	private Dictionary<string, int> atlasMaps = new Dictionary<string, int>();
	private Dictionary<string, int> fontMaps = new Dictionary<string, int>();

	[ContextMenu("Change Atlas")]
	void changeAtlas()
	{
		UISprite[] buffer = (UISprite[])FindObjectsOfType(typeof(UISprite));
		int hasAltas = 0;
		int usingAtlas = 0;
		Debug.Log("Total Sprite:" + buffer.Length);
		
		for(int i = 0;i < buffer.Length; i++)
		{
			if(buffer[i].atlas == atlasClass.from)
			{
				buffer[i].atlas = atlasClass.to;
				usingAtlas++;	
			}
			else
			{
				// Counts every sprite not on the source atlas, including sprites with no atlas.
				hasAltas++;
			}
		}
		Debug.Log("Using Target Atlas:" + usingAtlas);
		Debug.Log("Not using Target Atlas:" + hasAltas);
	}
	
	[ContextMenu("Change Font")]
	void changeFonts()
	{
		UILabel[] buffer = (UILabel[])FindObjectsOfType(typeof(UILabel));
		
		int hasFont = 0;
		int usingFont = 0;
		Debug.Log("Total Font:" + buffer.Length);
		
		for(int i = 0;i < buffer.Length; i++)
		{
			if(buffer[i].font == fontClass.from)
			{
				buffer[i].font = fontClass.to;
				usingFont++;	
			}
			else
			{
				hasFont++;
			}
		}
		Debug.Log("Using Target Font:" + usingFont);
		Debug.Log("Not using Target Font:" + hasFont);
	}
	
	[ContextMenu("Checking using Atlas in Scene")]
	void checkAtlas()
	{
		// Rebuilt on each run so totals do not carry over. It skips null atlases and keys by name,
		// so two atlases with the same name are counted together.
		atlasMaps = new Dictionary<string, int>();
		UISprite[] buffer = (UISprite[])FindObjectsOfType(typeof(UISprite));
		
		for(int i = 0;i < buffer.Length; i++)
		{
			if(buffer[i].atlas == null)
				continue;
			if(!atlasMaps.ContainsKey(buffer[i].atlas.name))
			{
				atlasMaps.Add(buffer[i].atlas.name, 0);
			}
			atlasMaps[buffer[i].atlas.name]++;
		}
		
		foreach(KeyValuePair<string, int> k in atlasMaps)
		{
			Debug.Log(k.Key + " Total:"+ k.Value);	
		}
	}
	
	[ContextMenu("Checking using Font in Scene")]
	void checkFont()
	{
		fontMaps = new Dictionary<string, int>();
		UILabel[] buffer = (UILabel[])FindObjectsOfType(typeof(UILabel));
		
		for(int i = 0;i < buffer.Length; i++)
		{
			if(buffer[i].font == null)
				continue;
			if(!fontMaps.ContainsKey(buffer[i].font.name))
			{
				fontMaps.Add(buffer[i].font.name, 0);
			}
			fontMaps[buffer[i].font.name]++;
		}
		
		foreach(KeyValuePair<string, int> k in fontMaps)
		{
			Debug.Log(k.Key + " Total:"+ k.Value);	
		}
	}
}
