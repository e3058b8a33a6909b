/*
 * StrangeIoC signal whose single argument is a ReturnValue<ObjectiveScored>.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class CreateScoreObjectiveScoredSignal: Signal<ReturnValue<ObjectiveScored>>
	{
	}
}
