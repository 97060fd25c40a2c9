// Stand-in of the Muneris SDK's Facebook: never logged in; a login ends in OnFacebookLogin with a FacebookSessionException.
using System;
using Muneris.Unity;

namespace Muneris.Facebook
{
	public interface IFacebookSessionCallback : IMunerisCallback
	{
		void OnFacebookLogin(FacebookSessionException exception);
		void OnFacebookLogout(FacebookSessionException exception);
		void OnFacebookCancelLogin();
		void OnFacebookSessionFail(Exception e);
	}

	public class FacebookSessionException : Exception
	{
		public FacebookSessionException(string message) : base(message)
		{
		}
	}

	public static class Facebook
	{
		public static bool IsLoggedIn()
		{
			// Always false here, while the SDK reports the actual session state.
			return false;
		}

		public static void Login()
		{
			FacebookSessionException ex = new FacebookSessionException("not logged in: Facebook is not reachable here");
			Callbacks.Deliver<IFacebookSessionCallback>(c => c.OnFacebookLogin(ex));
		}

		public static void Logout()
		{
		}
	}
}
