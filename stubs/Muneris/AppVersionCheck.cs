// Stand-in of the Muneris SDK's app version check: no new version is ever announced (only a test's own NewAppVersion).
using UnityEngine;

namespace Muneris.AppVersionCheck
{
	public interface IAppVersionCheckCallback : IMunerisCallback
	{
		void OnNewVersionAvailable(NewAppVersion newAppVersion);
	}

	public class NewAppVersion
	{
		public bool IsCriticalUpdate;
		string _storeUrl;

		public NewAppVersion(bool isCriticalUpdate, string storeUrl)
		{
			IsCriticalUpdate = isCriticalUpdate;
			_storeUrl = storeUrl;
		}

		public void GoToAppStore()
		{
			Application.OpenURL(_storeUrl);
		}
	}
}
