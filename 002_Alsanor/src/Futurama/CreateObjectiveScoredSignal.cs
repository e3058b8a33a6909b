/*
 * StrangeIoC signal passing an ObjectiveScored.Type, an Entity and a ReturnValue<ObjectiveScored>.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;
	using Entitas;

	public class CreateObjectiveScoredSignal: Signal<ObjectiveScored.Type, Entity, ReturnValue<ObjectiveScored>>
	{
	}
}
