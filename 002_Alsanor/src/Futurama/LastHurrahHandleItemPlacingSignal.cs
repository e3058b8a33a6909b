/*
 * StrangeIoC signal carrying no data; dispatching it runs the added listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class LastHurrahHandleItemPlacingSignal : Signal
	{
	}
}
