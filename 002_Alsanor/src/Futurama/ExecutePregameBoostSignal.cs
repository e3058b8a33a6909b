/*
 * Parameterless StrangeIoC signal, distinguished for binding only by its class.
 */
namespace Alsanor.Futurama {
	using strange.extensions.signal.impl;

	public class ExecutePregameBoostSignal: Signal
	{
	}
}
