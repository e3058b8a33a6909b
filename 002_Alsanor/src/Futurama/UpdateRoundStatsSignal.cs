/*
 * StrangeIoC signal with a single bool argument.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class UpdateRoundStatsSignal: Signal<bool>
	{
	}
}
