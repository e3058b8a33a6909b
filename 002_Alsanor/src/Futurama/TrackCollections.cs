/*
 * Sends a collections tracking event that carries the injected collection data and the gathered
 * user data.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class TrackCollections : TrackBase
	{
		[Inject]		
		public TrackingCall.CollectionsData collectionTrackingData { get; set; }

		[Inject]
		public ICollections collections { get; set; }

		public override void Execute()
		{
			var trackingCall = new TrackingCall
			{
				id = TrackingCallId.Collections,
				collectionsTrackingData = collectionTrackingData
			};
			
			FillUserData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
