/*
 * Signal carrying an ObjectiveScored; calling Dispatch() with no argument sends
 * ObjectiveScored.empty instead.
 */
namespace Alsanor.Futurama
{
	using strange.extensions.signal.impl;

	public class UpdateBossBattleUISignal: Signal<ObjectiveScored>
	{
		public new void Dispatch ()
		{
			Dispatch(ObjectiveScored.empty);
		}
	}
}
