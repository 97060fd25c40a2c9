// The settings of this build: its store, ids, dialog texts (localization keys) and links.
public class AppConfigController
{
	public const string BundleID = "com.mirimex.google.worldsoccerrunner";

	/// <summary>
	/// One shared instance; every caller gets the same object, so changes to it are seen
	/// everywhere.
	/// </summary>
	private static AppConfig _currentAppConfig = new AppConfig();

	public static AppConfig GetCurrentAppConfig()
	{
		return _currentAppConfig;
	}
}

public enum Platform
{
	Android,
	AN_AMAZON,
	iOS_UnRest
}

public class AppConfig
{
	public Platform platform = Platform.Android;
	/// <summary>
	/// Copied from the BundleID constant when the object is made.
	/// </summary>
	public string bundleID = AppConfigController.BundleID;
	public string version = "1.1.1";
	public string googleGameServicesID = "000000000000";
	public string productSKUPrefix = "com.mirimex.google.worldsoccerrunner.package";

	/// <summary>
	/// These texts are keys for Localization, not the words shown.
	/// </summary>
	public string quitAppTitle = "Quit Title";
	public string quitAppDesc1 = "Quit Desc 1";
	public string quitAppDesc2 = "Quit Desc 2";
	public string quitAppConfirmText = "Quit Confirm";
	public string quitAppCancelText = "Quit Cancel";
	public string reviewAppTitle = "Review Title";
	public string reviewAppDesc = "Review Desc";

	public string privacyPolicyLink = "http://www.mirimex.com/privacy";
	public string facebookPageLink = "https://www.facebook.com/WorldSoccerRunner";
}
