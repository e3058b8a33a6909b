/*
 * Parameterless StrangeIoC signal, bound and injected through its class.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class LastHurrahEnterScoringSignal: Signal
	{
	}
}
