/*
 * Starts the user and config syncs together, each passed 2.0f, and dispatches the finish-init
 * signal once both completion callbacks have run, in either order.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class InitialSyncData : Command
	{
		[Inject] public SyncUserSignal syncUser { get; set; }
		[Inject] public SyncConfigSignal syncConfig { get; set; }
		[Inject] public AppContext.FinishInitContextSignal finishInitContext { get; set; }
		
		public override void Execute()
		{
			Utils.Timer.Mark("InitialSyncData");
			// The first callback to finish sets its own flag, so whichever finishes second fires
			// the finish signal.
			bool syncUserSuccess = false;
			bool syncConfigSuccess = false;
			var finishInitContext_ = finishInitContext;
			syncUser.Dispatch(2.0f, () => {
				if (syncConfigSuccess) { Utils.Timer.MarkEnd(); finishInitContext_.Dispatch(); }
				else { syncUserSuccess = true; }
			});
			syncConfig.Dispatch(2.0f, () => {
				if (syncUserSuccess) { Utils.Timer.MarkEnd(); finishInitContext_.Dispatch(); }
				else { syncConfigSuccess = true; }
			});
		}
	}
}
