/*
 * StrangeIoC signal that hands one int to each listener on dispatch.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class ActivateCompanionSignal: Signal<int>
	{
	}
}
