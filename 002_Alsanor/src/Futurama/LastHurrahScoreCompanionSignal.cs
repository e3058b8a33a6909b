/*
 * Payload-free StrangeIoC signal identified to listeners only by its type.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class LastHurrahScoreCompanionSignal: Signal
	{
	}
}
