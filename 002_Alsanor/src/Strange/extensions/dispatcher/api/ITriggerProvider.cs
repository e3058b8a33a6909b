/*
 * Adds and removes triggerable targets and exposes an int Triggerables.
 */
namespace strange.extensions.dispatcher.api
{
	public interface ITriggerProvider
	{
		void AddTriggerable(ITriggerable target);
		void RemoveTriggerable(ITriggerable target);
		int Triggerables { get; }
	}

}
