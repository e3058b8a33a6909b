/*
 * StrangeIoC signal with no payload, identified only by its type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleWinSignal: Signal
	{
	}
}
