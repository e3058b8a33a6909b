/*
 * StrangeIoC signal without arguments; dispatching it simply invokes each added listener.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class AcceptTileClearBoostSignal: Signal
	{
	}
}
