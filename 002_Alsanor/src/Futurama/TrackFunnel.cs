/*
 * Logs and sends a funnel tracking event for the injected step id and name, together with user
 * data.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class TrackFunnel : TrackBase
	{
		[Inject]
		public int id { get; set; }

		[Inject]
		public string name { get; set; }

		public override void Execute()
		{
			Log.Info("FUNNEL : " + id + " / " + name);

			var trackingCall = new TrackingCall
			{
				id = TrackingCallId.Funnel,
				funnelId = id,
				funnelName = name
			};
			
			FillUserData(trackingCall);

			trackingService.Track(trackingCall);
		}
	}
}
