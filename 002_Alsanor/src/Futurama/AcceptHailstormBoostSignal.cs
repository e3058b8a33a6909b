/*
 * Parameterless StrangeIoC signal whose type alone identifies the event to listeners.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class AcceptHailstormBoostSignal: Signal
	{
	}
}
