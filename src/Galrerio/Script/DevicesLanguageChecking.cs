/*
 * Picks the UI language and swaps font replacements to match. Awake either applies the debug
 * language or maps the system language to a name, falling back to English if Localization has no
 * language of that name. switchFontAtlas then points each font reference at the same-index Korean,
 * Thai or dynamic replacement.
 */
using UnityEngine;



public class DevicesLanguageChecking : MonoBehaviour {
	
	public  UIFont[] fontReferences;
	public  UIFont[] koreanFontReplacements;
	public  UIFont[] thaiFontReplacements;
	public  UIFont[] dynamicFontReplacements;
	public Localization localization;
	
	public bool _isDebug;
	public string debugLanguage;

	public static string _Native_getDeviceLanguage()
	{
		// Asks the Android plugin class for the device locale string; the using block disposes the
		// Java class reference.
		using(	AndroidJavaClass pluginClass = 
		       new AndroidJavaClass("com.test.test.DeviceLanguage") )
		{
			return pluginClass.CallStatic<string>( "getDefaultLanguage" );
		}
	}


	void Awake()
	{
		if( _isDebug )
		{
			localization.currentLanguage = debugLanguage;
			switchFontAtlas(debugLanguage);
		}else{
			updateLanguage();
		}
	}
	
	private string getDeviceLanguage()
	{
		string lang = string.Empty;

		switch (Application.systemLanguage) {
			case SystemLanguage.English:
			    lang = "English";
			    break;
			case SystemLanguage.German:
			    lang = "German";
			    break;
			case SystemLanguage.French:
			    lang = "French";
			    break;
			case SystemLanguage.Spanish:
			    lang = "Spanish";
			    break;
			case SystemLanguage.Italian:
			    lang = "Italian";
			    break;
			case SystemLanguage.Portuguese:
			    lang = "Portuguese";
			    break;
			case SystemLanguage.Japanese:
			    lang = "Japanese";
			    break;	
			case SystemLanguage.Korean:
			    lang = "Korean";
			    break;	
			case SystemLanguage.Chinese:
				lang = "Chinese";
				// Chinese is split by the native locale: a value starting with zh_CN becomes
				// Sim_Chinese, and any other value stays Chinese.
				string deviceLang = _Native_getDeviceLanguage();
				if(deviceLang.StartsWith("zh_CN"))
				{
		    		lang = "Sim_Chinese";
		    	}
			    break;	
			case SystemLanguage.Indonesian:
			    lang = "Indonesian";
			    break;	
			case SystemLanguage.Thai:
			    lang = "Thai";
			    break;	
			default:
			    lang = "English";
			    break;	
		}

		return lang;
	}
	
	public bool canLocalization(string language)
	{
		for(int i = 0 ; i < localization.languages.Length ; i ++)
		{
			if( language == localization.languages[i].name)
				return true;
		}
		return false;
	}
	
	public void updateLanguage()
	{
		string language = "English";
		// The name must exactly match a Localization language entry, so a mapped Indonesian with
		// no Indonesian entry still ends up as English.
		if(canLocalization(getDeviceLanguage() ) )
		{
			language =  getDeviceLanguage();
		}else{
			language = "English";
		}
		localization.currentLanguage = language;
		switchFontAtlas(language);
		
	}
	
	private void switchFontAtlas(string language)
	{
		if(language == "Korean")
		{
			// Replacement arrays are read at the same index as fontReferences, so each must be at
			// least as long.
			for(int i = 0; i < fontReferences.Length; i++)
			{
				fontReferences[i].replacement = koreanFontReplacements[i];
			}	
		}else if(language == "Thai")
		{
			for(int i = 0; i < fontReferences.Length; i++)
			{
				fontReferences[i].replacement = thaiFontReplacements[i];
			}	
		}else{
			for(int i = 0; i < fontReferences.Length; i++)
			{
				fontReferences[i].replacement = dynamicFontReplacements[i];
			}	
		}
	
	}
	
	/// <summary>
	/// Explicit choice: skips the device lookup and the canLocalization check.
	/// </summary>
	public void updateLanguage(string language)
	{
		localization.currentLanguage = language;
		switchFontAtlas(language);
	}
}
