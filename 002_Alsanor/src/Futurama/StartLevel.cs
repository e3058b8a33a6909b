/*
 * Starts the injected level in the current world. It updates the collection timer and sets and
 * announces the current level. It then picks a start path: the first-session flow for world 0
 * level 0, a comic the player has not yet seen, or the plain game load. A newly unlocked boost can
 * put a popup in front of that path, which then runs through the loading screen on continue. Each
 * start method ends with Release, pairing with the Retain taken before a deferred start.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class StartLevel : Command
	{
		[Inject]
		public int levelIndex { get; set; }
		
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged{ get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent{ get; set; }
		
		[Inject]
		public IWorldConfig worldConfig { get; set; }
		
		[Inject]
		public IBoostsConfig boostsConfig { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public InitFirstSessionSignal initFirstSession { get; set; }
		
		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public ISettings settings { get; set; }
		
		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public UpdateCollectionTimerSignal updateCollectionTimer { get; set; }
		
		private bool _synced;

		public override void Execute()
		{
			updateCollectionTimer.Dispatch();

			int worldIndex = levelDataProvider.currentWorldIndex;
			
			// The comic lookup uses the injected level index and the world read before the level
			// is changed.
			Comic comic = worldConfig.worlds[worldIndex].GetComic(levelIndex, Comic.DisplayTime.LevelStart);

			levelDataProvider.SetCurrentLevel( levelIndex );
			currentLevelIndexChanged.Dispatch();

			bool isFirstLevel = worldIndex == 0 && levelIndex == 0;
			
			System.Action onReady = delegate { };
			
			if(isFirstLevel)
			{
				onReady = StartFirstSession;
			}
			else if(comic != null && !user.progressMarkers.IsComicSet(user.GetCurrentHardMode(), worldIndex, comic))
			{
				onReady = StartWithComic;
			}
			else
			{
				onReady = StartWithoutComic;
			}
			
			var boost = boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);
			// The popup appears only for a boost new to this level whose unlock marker is not set
			// in normal progress, and only when the setting allows it.
			if(boost != null && !user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostUnlocked(boost.type)) && settings.showBoostUnlockedPopup)
			{
				Retain();
				var onReady_ = onReady;
				uiState.boostUnlocked.onContinue = delegate
				{
					loadingScreenService.StartLoading(onReady_);
				};

				managedViewEvent.Dispatch("!ShowBoostUnlocked");
			}
			else if(!isFirstLevel)
			{
				Retain();
				loadingScreenService.StartLoading(onReady);
			}
			else
			{
				onReady();
			}
		}

		private void StartWithComic()
		{
			managedViewEvent.Dispatch("!StartLevelWithComic");
			Release();
		}
		
		private void StartWithoutComic()
		{
			managedViewEvent.Dispatch("!LoadGame");
			Release();
		}

		private void StartFirstSession()
		{
			initFirstSession.Dispatch();
			Release();
		}
	}
}
