/*
 * Sends an ad-impression tracking event built from the injected ad data.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class TrackAdImpression : TrackBase
	{
		[Inject]		
		public TrackingCall.AdData adTrackingData { get; set; }
		
		public override void Execute()
		{
			// Video ads get their provider written into the injected ad data before it is sent.
			if(adTrackingData.adType == TrackingCall.AdData.AdTypeId.Video)
			{
				adTrackingData.provider = "fyber";
			}
			
			var trackingCall = new TrackingCall
			{
				id = TrackingCallId.Ad,
				adData = adTrackingData
			};
			
			trackingService.Track(trackingCall);
		}
	}
}
