/*
 * Argument-free StrangeIoC signal that acts as a typed notification.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class HandleLastHurrahFinishedSignal: Signal
	{
	}
}
