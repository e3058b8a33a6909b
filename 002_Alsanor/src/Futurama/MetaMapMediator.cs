/*
 * Builds the per-world and per-level display data for the meta map view and turns the view's taps
 * into world changes and level starts. On registration it subscribes to the view's events and
 * calls RefreshView once. RefreshView builds one WorldInfo per shown world from level data, world
 * config, user progress and release dates, and asks GetLevelList for each level's status. It then
 * adds localized texts and friend progress and calls view.Refresh. The _initialized flag makes
 * later RefreshView calls return at once until OnRemove clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class MetaMapMediator : Alsanor.Strange.Mediators.Mediator<IMetaMapView>
	{
		/// <summary>
		/// The same value goes to the content-missing signal and to uiState.contentMissing, so the
		/// check and any later download prompt use one setting.
		/// </summary>
		private const bool ONLY_CHECK_REQUIRED_CONTENT = true;
		private bool _initialized;

		[Inject] public ILevelDataProvider levelDataProvider { get; set; }

		[Inject] public IUser user { get; set; }

		[Inject] public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }

		[Inject] public IWorldConfig worldConfig { get; set; }

		[Inject] public ISettings settings { get; set; }

		[Inject] public StartLevelSignal startLevel { get; set; }

		[Inject] public CheckWorldAssetAvailableSignal worldContentAvailable { get; set; }

		[Inject] public ILocalizationService localizationService { get; set; }

		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject] public IAudioService audioService { get; set; }

		[Inject] public GetAllFriendsProgressSignal getAllFriendsProgress { get; set; }

		[Inject] public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }

		[Inject] public IUIState uiState { get; set; }

		[Inject] public ITrackingService trackingService { get; set; }

		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		
		[Inject] public ICollections collections { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			// These subscriptions must match the removals in OnRemove one for one, or the view
			// would keep calling a removed mediator.
			view.onWorldSelected += OnWorldSelected;
			view.onLevelSelected += OnLevelSelected;
			view.onWorldUnfold += OnWorldTogglePressed;
			view.onEnable += OnOpen;

			RefreshView();
		}

		public override void OnRemove()
		{
			base.OnRemove();

			view.onWorldSelected -= OnWorldSelected;
			view.onLevelSelected -= OnLevelSelected;
			view.onWorldUnfold -= OnWorldTogglePressed;
			view.onEnable -= OnOpen;

			// Clearing the flag lets RefreshView rebuild everything the next time the mediator
			// registers.
			_initialized = false;
		}

		public void RefreshView()
		{
			if (_initialized)
			{
				return;
			}

			var worldNames = levelDataProvider.worlds;
			var worldInfos = new List<WorldInfo>();
			worldInfos.Clear();
			var collectiblesLevelIndex = collections.GetCollectionLevel();
			// Collectible markers are offered only once the user's progress is past
			// collections.unlockWorldLevel; which level gets the marker comes from
			// GetCollectionLevel.
			var hasUnlockableCollectibles = collections.unlockWorldLevel < user.levelProgress;
			
			for (var worldIndex = 0; worldIndex < worldNames.Count; worldIndex++)
			{
				// Only an inactive world directly after an active one is shown, as coming soon;
				// e.g. with worlds 0 to 4 active and 5 and 6 inactive, world 5 is coming soon and
				// world 6 is skipped.
				var shouldBeShownAsComingSoon = !worldConfig.worlds[worldIndex].isActive &&
				                                worldIndex > 0 && worldConfig.worlds[worldIndex - 1].isActive;
				if (worldConfig.worlds[worldIndex].isActive || shouldBeShownAsComingSoon)
				{
					var worldInfo = new WorldInfo();
					var firstLevelProgress = new Progress
					{
						world = worldIndex,
						level = 0
					};

					worldInfo.localizedName = localizationService.GetText(worldNames[worldIndex] + "_name");
					// Starting status only; the chain below replaces it, and a world that is
					// neither coming soon, date-locked, current nor unlocked keeps Locked.
					worldInfo.status = shouldBeShownAsComingSoon ? WorldStatus.ComingSoon : WorldStatus.Locked;
					worldInfo.selected = levelDataProvider.currentWorldIndex == worldIndex;
					worldInfo.currentStars = user.GetTotalStarsForWorld(worldIndex);
					worldInfo.totalStars = user.GetMaxStarsForWorld(worldIndex);
					worldInfo.levelCount = ProgressHelper.LevelCountForWorld(worldIndex);
					worldInfo.firstLevelNumber = new Progress
					{
						world = worldIndex,
						level = 0
					}.ToIntIgnoringHardMode();
					worldInfo.worldIndex = worldIndex;
					worldInfo.worldName = worldNames[worldIndex];
					worldInfo.stars = user.GetStarsForWorld(worldIndex);

					// World 21 gets a fixed character string; every other world takes its
					// character from its first level's config, with Fry when that level is not
					// found.
					if (worldIndex == 21)
					{
						worldInfo.character = "planetexpress";
					}
					else
					{
						var firstLevelOfWorld = levelDataProvider.GetLevelFromConfig(worldNames[worldIndex], 0);
						worldInfo.character = firstLevelOfWorld == null ? CharacterId.Fry.ToString().ToLower() : firstLevelOfWorld.characterId.ToString().ToLower();
					}

					worldInfo.releaseDate = settings.releaseDates.GetReleaseDate(firstLevelProgress);
					// -1 equals WorldInfo.COLLECTIBLES_INACTIVE, which the world view checks
					// before placing a collectibles marker.
					worldInfo.collectiblesLevelIndex = collectiblesLevelIndex.world == worldInfo.worldIndex && hasUnlockableCollectibles ? collectiblesLevelIndex.level : -1;
					worldInfo.nextWorldIsUnlocked = user.HasUnlockedWorld(worldIndex + 1);

					// Pads stars with zeros to one entry per level; e.g. levelCount 25 with 10
					// entries adds 15 zeros, and a list already that long is left alone.
					var currentStars = worldInfo.stars.Count;
					var starsUntilLevelTwentyFive = worldInfo.levelCount - currentStars;

					for (var levelIndex = 0; levelIndex < starsUntilLevelTwentyFive; levelIndex++)
					{
						worldInfo.stars.Add(0);
					}

					var hasLock = shouldBeShownAsComingSoon;

					if (hasLock)
					{
						worldInfo.status = WorldStatus.ComingSoon;
					}
					else if (!settings.releaseDates.HasReleaseDatePassed(worldInfo.releaseDate))
					{
						worldInfo.status = WorldStatus.LockedDate;
					}
					else if (levelDataProvider.currentWorldIndex == worldIndex)
					{
						worldInfo.status = WorldStatus.Current;
					}
					else if (user.HasUnlockedWorld(worldIndex))
					{
						worldInfo.status = WorldStatus.Done;
					}

					// A world that is neither unlocked nor current is passed hasLock, so
					// GetLevelList ignores per-level unlock state for it.
					var isWorldFullyUnlocked = user.HasUnlockedWorld(worldIndex) || levelDataProvider.currentWorldIndex == worldIndex;
					worldInfo.levels = GetLevelList(worldInfo, !isWorldFullyUnlocked);

					worldInfos.Add(worldInfo);
				}
			}

			// The texts and friend data must be set before view.Refresh, which reads them while
			// building the world cards.
			view.worldInfos = worldInfos;
			view.buttonText = localizationService.GetText("minimap_gotoworld");
			view.buttonLockedText = localizationService.GetText("minimap_locked");
			view.comingSoonText = localizationService.GetText("minimap_coming_soon");
			view.masteredText = localizationService.GetText("minimap_world_completed");
			AddFriendsData();
			view.Refresh();
			_initialized = true;
		}

		private void OnOpen()
		{
			TrackOpen();
		}

		private void TrackOpen()
		{
			trackingService.TrackEvent("Metamap", new Dictionary<string, object>
			{
				{"st1", "Open"}
			});
		}

		private void OnWorldTogglePressed()
		{
			var audioId = AudioId.MetaMapWorldUnfold;
			audioService.Play(audioId);
		}

		/// <summary>
		/// Walks from the last level to the first and inserts at the front, so the list ends in
		/// ascending order. Once a level is unlocked, equals the user's next level (above level 0),
		/// or is level 0 of an unlocked world, it and every lower level are Done; levels above are
		/// Locked, and an unreleased level is always LockedDate. E.g. 5 levels with the next level
		/// being level 3 gives Done for 0 to 3 and Locked for 4.
		/// </summary>
		private List<WorldStatus> GetLevelList(WorldInfo info, bool hasLock)
		{
			var levels = new List<WorldStatus>();

			DateTime utcReleaseDate;
			var currentLevelProgress = new Progress();
			var nextProgress = user.levelProgress.Next();
			var levelStatus = WorldStatus.ComingSoon;
			bool isWorldUnlocked = user.HasUnlockedWorld(info.worldIndex);
			var foundUnlockedSection = false;

			for (var i = info.levelCount - 1; i >= 0; i--)
			{
				// The one Progress variable is reused for every level, so all three fields are set
				// on each pass before comparing with nextProgress.
				currentLevelProgress.hardMode = user.GetCurrentHardMode();
				currentLevelProgress.level = i;
				currentLevelProgress.world = info.worldIndex;

				utcReleaseDate = settings.releaseDates.GetReleaseDate(currentLevelProgress);

				var notReleased = !settings.releaseDates.HasReleaseDatePassed(utcReleaseDate);
				var firstLocked = i > 0 && currentLevelProgress == nextProgress;
				var firstLevelOfNewWorld = isWorldUnlocked && i == 0;

				if ((!hasLock && user.HasUnlockedLevel(currentLevelProgress)) || firstLocked || firstLevelOfNewWorld)
				{
					foundUnlockedSection = true;
				}

				if (notReleased)
				{
					levelStatus = WorldStatus.LockedDate;
				}
				else if (foundUnlockedSection)
				{
					levelStatus = WorldStatus.Done;
				}
				else
				{
					levelStatus = WorldStatus.Locked;
				}

				levels.Insert(0, levelStatus);
			}

			return levels;
		}

		/// <summary>
		/// Travel is requested only for a world that is unlocked, active and not already current;
		/// any other tap does nothing here.
		/// </summary>
		private void OnWorldSelected(int worldIndex)
		{
			var unlocked = user.HasUnlockedWorld(worldIndex);
			bool shouldSet = unlocked && levelDataProvider.currentWorldIndex != worldIndex && worldConfig.worlds[worldIndex].isActive;

			if (shouldSet)
			{
				setWorldAndLoadAsync.Dispatch(worldIndex, SetWorldAndLoadAsync.Context.MetaMap);
			}
		}

		private void OnLevelSelected(int worldIndex, int levelIndex)
		{
			var levelProgress = new Progress
			{
				hardMode = user.GetCurrentHardMode(),
				world = worldIndex,
				level = levelIndex
			};

			// Order matters: an unreleased level opens the end-of-content view behind a loading
			// screen, a locked level is ignored, and only then is content availability checked.
			var notReleased = !settings.releaseDates.HasReleaseDatePassed(levelProgress);
			var locked = !user.HasUnlockedLevel(levelProgress);

			if (notReleased)
			{
				var managedViewEvent_ = managedViewEvent;
				// The injected signal is copied into a local so the callback, which runs after
				// loading, uses this instance.
				loadingScreenService.StartLoading(() => managedViewEvent_.Dispatch("!EndOfContent"));
				return;
			}

			if (locked)
			{
				return;
			}
			
			var assetMissingResult = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
			var levelProgressWithoutHardMode = new Progress
			{
				world = worldIndex,
				level = levelIndex
			};
			// Built without hard mode, so the content check and the tracking event get the same
			// index in either mode.
			var globalLevelIndex = levelProgressWithoutHardMode.ToInt();
			// The result is read right after Dispatch, so this relies on the handler filling
			// assetMissingResult during the dispatch.
			shouldShowContentMissing.Dispatch(globalLevelIndex, ONLY_CHECK_REQUIRED_CONTENT, assetMissingResult);

			var levelDataProvider_ = levelDataProvider;
			var trackingService_ = trackingService;
			var startLevel_ = startLevel;
			// Runs either at once or after the missing content has downloaded; the world is
			// switched only when it differs, and the level is started by its index within that
			// world.
			Action setAndStartLevel = () =>
			{
				if (levelDataProvider_.currentWorldIndex != worldIndex)
				{
					levelDataProvider_.SetCurrentWorld(worldIndex);
				}
				trackingService_.TrackEvent("Metamap", new Dictionary<string, object>
				{
					{ "st1", "Travel" },
					{ "st2", globalLevelIndex.ToString() }
				});
				startLevel_.Dispatch(levelIndex);
			};

			if (assetMissingResult.value == ShouldShowContentMissing.ContentMissingPrompt.None)
			{
				setAndStartLevel();
			}
			else
			{
				// The content-missing view reads these shared values; onDownloadFinished reruns
				// setAndStartLevel behind a loading screen.
				uiState.contentMissing.onlyCheckRequiredContent = ONLY_CHECK_REQUIRED_CONTENT;
				uiState.contentMissing.globalLevelIndex = globalLevelIndex;
				uiState.contentMissing.contentMissingPrompt = assetMissingResult.value;
				var loadingScreenService_ = loadingScreenService;
				uiState.contentMissing.onDownloadFinished = () => loadingScreenService_.StartLoading(setAndStartLevel);
				var managedViewEvent_2 = managedViewEvent;
				loadingScreenService.StartLoading(() => managedViewEvent_2.Dispatch("!ContentMissing"));
			}
		}

		private void AddFriendsData()
		{
			// An empty list is handed to the signal to fill; the view indexes it by world index
			// and skips worlds beyond its length.
			List<List<FriendProgressData>> allFriendsProgress = new List<List<FriendProgressData>>();
			getAllFriendsProgress.Dispatch(allFriendsProgress);
			view.friendsData = allFriendsProgress;
		}

		/// <summary>
		/// Display data for one world card, filled in RefreshView and read by MetaMapView and
		/// MetaMapWorldView.
		/// </summary>
		public class WorldInfo
		{
			public const int COLLECTIBLES_INACTIVE = -1;
			
			public string localizedName { get; set; }
			public int currentStars { get; set; }
			public int totalStars { get; set; }
			public WorldStatus status { get; set; }
			public int levelCount { get; set; }
			public int firstLevelNumber { get; set; }
			public int worldIndex { get; set; }
			public string worldName { get; set; }
			public string character { get; set; }
			public List<int> stars { get; set; }
			public bool selected { get; set; }
			public bool nextWorldIsUnlocked { get; set; }
			public DateTime releaseDate { get; set; }
			public List<WorldStatus> levels { get; set; }
			public int collectiblesLevelIndex { get; set; }

			/// <summary>
			/// True for every status except Done and Current; the world view shades such cards
			/// grey.
			/// </summary>
			public bool HasAnyLock()
			{
				return status == WorldStatus.Locked || status == WorldStatus.LockedDate || status == WorldStatus.ComingSoon;
			}

			public bool HasValidUnlockDate()
			{
				// DateTime.MinValue counts as no release date.
				return releaseDate != DateTime.MinValue;
			}
		}

		/// <summary>
		/// Used for whole worlds and, in WorldInfo.levels, for single levels, where GetLevelList
		/// only produces Locked, Done or LockedDate.
		/// </summary>
		public enum WorldStatus
		{
			Locked,
			Done,
			Current,
			LockedDate,
			ComingSoon
		}
	}
}
