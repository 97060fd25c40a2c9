using System.Collections;

#if UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY
using Muneris.Unity;
#endif

public class FlurryController
{
	public static bool enabled = true;
	public static void LogEvent(string eventName)
	{
		#if UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY
		if(MunerisController.GetInstance().enabled && enabled){
			MunerisController.GetInstance().Report (eventName);	
		}
		#endif	
	}
	
	public static void LogEvent(string eventName,string key, string param)
	{
		Hashtable h = new Hashtable();
		h.Add(key,param);
		#if UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY
		if(MunerisController.GetInstance().enabled && enabled){
			MunerisController.GetInstance().Report (eventName,h);	
		}
		#endif	
	}
}
