/*
 * StrangeIoC signal that hands one int argument to listeners on dispatch.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleTileClearBoostSignal: Signal<int>
	{
	}
}
