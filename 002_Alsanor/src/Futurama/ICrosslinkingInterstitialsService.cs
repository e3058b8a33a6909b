/*
 * Crosslinking interstitial service with a user, a request flag and content availability; Show
 * calls back when finished.
 */
using System;

namespace Alsanor.Futurama
{
	public interface ICrosslinkingInterstitialsService
	{
		IUser user {set;}

		bool shouldRequestContent {get; set;}
		bool contentAvailable { get; }
		void Show(Action onFinish, bool useDefaultLoadingscreenBevhaviour = true);
	}
}
