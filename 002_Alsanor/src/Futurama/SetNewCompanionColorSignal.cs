/*
 * Parameterless StrangeIoC signal; injectors resolve it through its class.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class SetNewCompanionColorSignal: Signal
	{
	}
}
