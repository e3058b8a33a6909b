/*
 * StrangeIoC signal without payload, serving as a typed notification.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class LastHurrahEnterRenderFireworksSignal: Signal
	{
	}
}
