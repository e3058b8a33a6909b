using System;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Interstitial ads service. Content is requested only while shouldRequestContent is true.
	/// </summary>
	public interface IInterstitialsService
	{
		/// possibly unnecessary but it's one way to avoid timeouts.
		/// Setting this to true will tell the ads service to load the ads.
		bool shouldRequestContent { get; set; }
		/// checks for network access and that the ad unit actually has content loaded
		bool contentAvailable { get; }

		/// <summary>
		/// Time of the last shown ad, for spacing ads out.
		/// </summary>
		DateTime lastImpression{ get; }
		/// <summary>
		/// Used when we're in a situation where we want an ad, but don't know
		/// whether one will be available online or not. Does nothing
		/// when we have no stored content to show
		/// </summary>
		void Show(Action onFinish, bool useDefaultLoadingscreenBehaviour = true);
	}
}
