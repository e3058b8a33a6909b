/*
 * Appends whether the last session crashed, as reported by the lifecycle service, to the user's
 * crash history, then saves the user.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class UpdateCrashHistory : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public ILifeCycleService lifeCycleService { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			user.AddCrashHistoryEntry(lifeCycleService.hasCrashedDuringLastSession);
			saveUser.Dispatch(true);
		}
	}
}
