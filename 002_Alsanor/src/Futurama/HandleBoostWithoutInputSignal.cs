/*
 * StrangeIoC signal that sends a single int argument with each dispatch.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleBoostWithoutInputSignal: Signal<int>
	{
	}
}
