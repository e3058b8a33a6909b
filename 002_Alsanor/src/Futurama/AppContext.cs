/*
 * Wires this context's startup. The async init signal runs five binding commands in the listed
 * order, and the sync init signal runs service binding, config refresh, user setup, crash history
 * and initial data sync.
 */
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class AppContext : FuturamaContext
	{
		public AppContext(IContextView view) : base(view)
		{
		}

		protected override void BindAsyncInitCommands()
		{
			BindAsyncInitContextSignal()
				.To<BindCrossContextSignalsFromApp>()
				.To<BindAppSignals>()
				.To<BindAppModels>()
				.To<BindAppCommands>()
				.To<BindAppMediators>();
		}

		protected override void BindSyncInitCommands()
		{
			BindSyncInitContextSignal()
				.To<BindServices>()
				.To<RefreshFromConfig>()
				.To<InitUser>()
				.To<UpdateCrashHistory>()
				.To<InitialSyncData>();

			// FinishInitContextSignal gets InitApp and then CheckForPreInitPopups on this one
			// binding object.
			ICommandBinding pop = commandBinder.Bind<FinishInitContextSignal>()
				.To<InitApp>();

			pop.To<CheckForPreInitPopups>();
		}

		public class FinishInitContextSignal : Signal
		{
		}
	}
}
