/*
 * StrangeIoC signal that carries a LossReasonId to its listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleLossSignal: Signal<LossReasonId>
	{
	}
}
