/*
 * Parameterless StrangeIoC signal; listeners receive no arguments on dispatch.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class LastHurrahEnterCleanupSignal: Signal
	{
	}
}
