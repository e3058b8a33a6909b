/*
 * Sends a comic tracking event that carries the injected comic data and the gathered user data.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class TrackComic : TrackBase
	{
		[Inject]
		public TrackingCall.ComicTackingData comicTrackingData { get; set; }
		
		public override void Execute()
		{
			var trackingCall = new TrackingCall
			{
				id = TrackingCallId.Comic,
				comicTrackingData = comicTrackingData
			};
			
			FillUserData(trackingCall);
			
			trackingService.Track(trackingCall);
		}
	}
}
