/*
 * Waits for the win banner to finish, then shows any level-won modal, then any new level-won
 * comic, and finally dispatches FinishRoundSignal. It does this by chaining callbacks: finishing
 * the round is the innermost step, the comic wraps it, and the modal receives whichever callback
 * results.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.Futurama.UI.Views;


namespace Alsanor.Futurama
{
	public class HanldePostMatchModalAndComic : Command
	{
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public IAssetService assetService { get; set; }
		[Inject] public IUIFlow uiFlow { get; set; }
		[Inject] public SlowUpdateSignal slowUpdate { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public IGame game { get; set; }
		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public FinishRoundSignal finishRound { get; set; }

		private bool _newComic = false;

		public override void Execute()
		{
			// Retain keeps the command alive past Execute, since the work may wait for later
			// slow-update ticks.
			Retain();

			if (game.wonBannerFinished)
			{
				OnContinue();
			}
			else
			{
				// Polls on each slow update until the banner is done; the listener removes itself
				// before continuing, so OnContinue runs once.
				slowUpdate.AddListener(OnUpdate);
			}
		}

		private void OnUpdate(float deltaTime)
		{
			if (game.wonBannerFinished)
			{
				slowUpdate.RemoveListener(OnUpdate);
				OnContinue();
			}
		}

		public void OnContinue()
		{
			var localManagedViewEvent = managedViewEvent;

			// Copied to locals so the delegates built below keep these signal references.
			var finishRoundSignal = finishRound;
			Action callback = finishRoundSignal.Dispatch;
			int levelIndex = levelDataProvider.currentLevelIndex;
			int currentWorldIndex = levelDataProvider.currentWorldIndex;
			World currentWorld = worldConfig.worlds[levelDataProvider.currentWorldIndex];
			Comic comic = currentWorld.GetComic(levelIndex, Comic.DisplayTime.LevelWon);
			Modal modal = currentWorld.GetModal(levelIndex, Modal.DisplayTime.LevelWon);
			_newComic = false;

			// A comic is shown only if story is enabled and it is not already marked seen for the
			// current hard mode and world; if its assets are missing, a warning is logged and the
			// chain continues without it.
			if (comic != null && user.hasStoryEnabled && !user.progressMarkers.IsComicSet(user.GetCurrentHardMode(), currentWorldIndex, comic))
			{
				if (comic.ComicAssetsAvailable(assetService))
				{
					_newComic = true;
					audioService.FadeOut(MusicStreamId.Game);

					uiState.comic.Reset();
					uiState.comic.worldIndex = currentWorldIndex;
					uiState.comic.comicData = comic;
					// The comic view gets the finish-round callback, while the chain now points at
					// the loading screen that opens the comic.
					uiState.comic.callback = callback;
					uiState.comic.source = UIState.Comic.Source.Game;

					callback = () => { loadingScreenService.StartLoading(() => localManagedViewEvent.Dispatch("!DisplayComic")); };
				}
				else
				{
					Log.Warning("CDN : REQUESTED RESOURCE UNAVAILABLE " + comic.resourcePath, string.Empty);
				}
			}

			if (modal != null)
			{
				uiState.modal.modalData = modal;
				uiState.modal.worldId = levelDataProvider.currentWorldId;
				uiState.modal.callback = callback;
				managedViewEvent.Dispatch("!Modal");
				// Returning here hands the chain to the modal: the comic or the round finish runs
				// only through uiState.modal.callback.
				return;
			}

			callback();
		}
	}
}
