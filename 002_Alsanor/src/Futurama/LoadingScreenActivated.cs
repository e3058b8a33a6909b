/*
 * Dispatches the events update signal, then the offers update signal.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class LoadingScreenActivated : Command
	{
		[Inject] public UpdateEventsSignal updateEvents { get; set; }
		[Inject] public UpdateOffersSignal updateOffers { get; set; }

		public override void Execute()
		{
			updateEvents.Dispatch();
			updateOffers.Dispatch();
		}
	}
}
