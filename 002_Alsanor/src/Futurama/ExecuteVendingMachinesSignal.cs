/*
 * StrangeIoC signal that carries a ReturnValue<bool> argument to its listeners.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ExecuteVendingMachinesSignal : Signal<ReturnValue<bool>> {
	}
}
