/*
 * Sends a generic tracking event for the injected call id, filling it with user, level and round
 * data first.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class Track : TrackBase
	{
		[Inject]
		public TrackingCallId trackingCallId { get; set; }

		public override void Execute()
        {
            Log.Info("TRACK : CALL ID "+ trackingCallId);
            var trackingCall = new TrackingCall
			{
                id = trackingCallId
			};
			
			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			FillRoundStats(trackingCall);

            trackingService.Track(trackingCall);
		}
    }
}
