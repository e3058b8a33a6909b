/*
 * Parameterless StrangeIoC signal; its class is what bindings refer to.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class MoveEndCompanionSignal: Signal
	{
	}
}
