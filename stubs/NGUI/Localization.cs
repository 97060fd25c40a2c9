// Stand-in of the NGUI toolkit: Localization, reading `key = value` language files.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization _instance;
	public static Localization instance { get { return _instance; } }

	public TextAsset[] languages;
	string _language;
	Dictionary<string, string> _dictionary = new Dictionary<string, string>();

	void Awake()
	{
		// A later Localization takes over the instance here, while NGUI's own keeps the first one
		// and destroys any copy.
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public string currentLanguage
	{
		get { return _language; }
		set
		{
			if (languages == null) return;
			foreach (TextAsset asset in languages)
			{
				if (asset.name != value) continue;
				Load(asset);
				return;
			}
		}
	}

	void Load(TextAsset asset)
	{
		_language = asset.name;
		_dictionary.Clear();
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			_dictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	public string Get(string key)
	{
		string value;
		return _dictionary.TryGetValue(key, out value) ? value : key;
	}

	public static string Localize(string key)
	{
		return _instance != null ? _instance.Get(key) : key;
	}
}
