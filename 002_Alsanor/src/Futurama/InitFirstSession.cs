/*
 * Starts the first session. It selects world 0, level 0 in the user's current hard mode, queues
 * the first comic of the first world, and shows the tutorial game behind a loading screen. The
 * command is retained until both the game-loaded signal and the comic callback have called Sync.
 * The second call starts the game and releases the command.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	class InitFirstSession : Command
	{
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public GameLoadedSignal gameLoaded { get; set; }
		[Inject] public StartGameSignal startGame { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public IUser user { get; set; }

		/// <summary>
		/// Set by the first Sync call, whichever source makes it, so the two calls can arrive in
		/// either order.
		/// </summary>
		private bool _synced;

		public override void Execute()
		{
			_synced = false;
			levelDataProvider.SetHardMode(user.GetCurrentHardMode());
			levelDataProvider.SetCurrentWorld(0);
			levelDataProvider.SetCurrentLevel(0);
			Retain();

			// The signal is copied to a local for the loading-screen callback.
			ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
			gameLoaded.AddListener(OnGameLoaded);

			uiState.comic.Reset();
			uiState.comic.worldIndex = 0;
			uiState.comic.comicData = worldConfig.worlds[0].comics[0];
			uiState.comic.callback = Sync;
			uiState.comic.cleanup = false;
			uiState.comic.source = UIState.Comic.Source.Game;

			loadingScreenService.StartLoading(() =>
			{
				managedViewEvent_.Dispatch("!Reset");
				managedViewEvent_.Dispatch("!ShowTutorialGame");
			});
		}

		private void OnGameLoaded()
		{
			gameLoaded.RemoveListener(OnGameLoaded);
			Sync();
		}

		private void Sync()
		{
			if (_synced)
			{
				startGame.Dispatch();
				Release();
			}
			_synced = true;
		}
	}
}
