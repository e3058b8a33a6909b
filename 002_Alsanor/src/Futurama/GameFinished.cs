/*
 * Handles reaching the end of the game. The first time per hard-mode tier, it marks that tier
 * finished, saves with cloud sync and shows the game-finished or hard-mode-unlocked screen; later
 * visits reset the world map and show it, with each screen change run from the loading-screen
 * callback.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama.UI.Views;


namespace Alsanor.Futurama
{
	public class GameFinished : Command
	{
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }

		public override void Execute()
		{
			// The lambdas capture this local rather than the injected property, so the deferred
			// callbacks keep the signal held now even if this pooled instance is reused before
			// loading completes.
			var localManagedViewEvent = managedViewEvent;

			if (user.progressMarkers.IsSetInHardMode(user.GetCurrentHardMode(), "finished") == false)
			{
				user.progressMarkers.AddToHardMode(user.GetCurrentHardMode(), "finished");

				var syncToCloud = true;
				saveUser.Dispatch(syncToCloud);

				// A hard-mode value of zero or below shows the plain game-finished screen; any
				// higher tier shows the unlock view in its HigherUnlock state.
				if (user.levelProgress.hardMode <= 0)
				{
					loadingScreenService.StartLoading(() => localManagedViewEvent.Dispatch("!GameFinished"));
				}
				else
				{
					uiState.hardModeUnlocked.state = HardModeUnlockedView.State.HigherUnlock;
					loadingScreenService.StartLoading(() => localManagedViewEvent.Dispatch("!ShowHardModeUnlocked"));
				}
			}
			else
			{
				uiState.worldMap.Reset();

				loadingScreenService.StartLoading(
					() =>
					{
						localManagedViewEvent.Dispatch("!Reset");
						localManagedViewEvent.Dispatch("!ShowWorldMap");
					});
			}
		}
	}
}
