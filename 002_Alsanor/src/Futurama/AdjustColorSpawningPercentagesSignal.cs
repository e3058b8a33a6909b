/*
 * Parameterless StrangeIoC signal; the subclass gives it a unique type for binding.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class AdjustColorSpawningPercentagesSignal: Signal
	{
	}
}
