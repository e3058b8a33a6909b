/*
 * Wraps the injected payment funnel data in a TrackingCall with the PaymentFunnel id and sends it
 * through the trackingService from TrackBase.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class TrackPaymentFunnel : TrackBase
	{
		[Inject]
		public TrackingCall.PaymentFunnelData paymentFunnelData { get; set; }

		public override void Execute ()
		{
			TrackingCall trackingDate = new TrackingCall ();
			trackingDate.id = TrackingCallId.PaymentFunnel;
			trackingDate.paymentFunnelData = paymentFunnelData;
			trackingService.Track (trackingDate);
		}
	}
}
