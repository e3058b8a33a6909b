/*
 * Connects the world map view to the player's progress, release-date settings and shared UI state,
 * and turns map events into level starts, world loads and popups. WireUp subscribes to signals and
 * view events and TearDown removes them. RefreshView and RefreshLevelNodes fill the view, then
 * OnShipReachedTarget either opens one popup or starts a level through HandleStartLevel. Three
 * flags coordinate this: _viewIsSetUp holds back refreshes until loading finishes,
 * _autostartNextLevel suppresses refreshes and input while a level starts on its own, and
 * _acceptInput gates level clicks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Substance.Game;

namespace Alsanor.Futurama
{
	public class WorldMapMediator : ManagedMediator<IWorldMapView>
	{
		//Injections
		[Inject] public IDataSync dataSync { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public StartCurrentLevelSignal startCurrentLevel { get; set; }
		[Inject] public StartLevelSignal startLevel { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IWorldConfig worldConfig { get; set; }
		[Inject] public SetWorldAndLoadAsyncSignal loadWorldAsync { get; set; }
		[Inject] public UserDataUpdatedSignal onUserDataUpdatedSignal { get; set; }
		[Inject] public ILoadingScreenService loadingScreenService { get; set; }
		[Inject] public GetAllFriendsProgressSignal getAllFriendsProgress { get; set; }
		[Inject] public DelayedExecutionSignal delayedExecution { get; set;}
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ICollections collections { get; set; }
		[Inject] public WorldMapLoadedSignal worldMapLoaded { get; set; }
		[Inject] public SlowUpdateSignal slowUpdate { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public StartCreditsSignal startCredits { get; set; }

		//Const
		private const float DELAY_LEVEL_SELECT = 0.6f;

		//Members
		private bool _autostartNextLevel = false;
		/// <summary>
		/// Gates OnLevelClicked. RefreshView sets it to the inverse of autostart, OnStateChanged
		/// recomputes it, a dispatched level start clears it, and a ship arrival without autostart
		/// sets it again.
		/// </summary>
		private bool _acceptInput = false;
		/// <summary>
		/// Set only in the loading-screen finish callback, so user-data updates and slow-update
		/// conflict checks are ignored until the map has loaded.
		/// </summary>
		private bool _viewIsSetUp = false;

		protected override void WireUp()
		{
			startCurrentLevel.AddListener(StartCurrentLevel);
			onUserDataUpdatedSignal.AddListener(OnUserDataUpdated);
			slowUpdate.AddListener(OnSlowUpdate);
			view.onLevelClicked += OnLevelClicked;
			view.onShipReachedTarget += OnShipReachedTarget;
			view.onWorldMapLoadComplete += OnWorldMapLoadComplete;
			view.onNextWorldReached += OnNextWorldReached;
			view.onPreviousWorldReached += OnPreviousWorldReached;
			view.onPrepareCredits += OnPrepareCredits;
			orientationService.orientationHasChanged += UpdateOrientation;
		}


		/// <summary>
		/// Mirrors WireUp one for one, so handlers stop firing once the mediator is torn down.
		/// </summary>
		protected override void TearDown()
		{
			startCurrentLevel.RemoveListener(StartCurrentLevel);
			onUserDataUpdatedSignal.RemoveListener(OnUserDataUpdated);
			slowUpdate.RemoveListener(OnSlowUpdate);
			view.onLevelClicked -= OnLevelClicked;
			view.onShipReachedTarget -= OnShipReachedTarget;
			view.onWorldMapLoadComplete -= OnWorldMapLoadComplete;
			view.onNextWorldReached -= OnNextWorldReached;
			view.onPreviousWorldReached -= OnPreviousWorldReached;
			view.onPrepareCredits -= OnPrepareCredits;
			orientationService.orientationHasChanged -= UpdateOrientation;
		}

		void OnUserDataUpdated ()
		{
			// Skips redrawing while an automatic level start is pending. Resetting the map UI
			// state first keeps unlock and star animations from replaying on a data update.
			if (_viewIsSetUp && !_autostartNextLevel) 
			{
				uiState.worldMap.Reset();
				uiState.worldMap.animateUnlock = false;
				uiState.worldMap.animateLevelWonIndex = -1;
				RefreshLevelNodes();
				view.highestPlayableLevel = GetHighestPlayableLevel(levelDataProvider.currentWorldIndex);
				view.nextWorldIsUnlocked = HasUnlockedNextWorld();
				view.Refresh();
			}
		}

		protected override void OnShow ()
		{
			// Sync runs only while the map is shown, and OnHide switches it off.
			dataSync.active = true;

			base.OnShow ();

			// currentWorldIndex must be a valid index into worldConfig.worlds.
			var world = worldConfig.worlds [levelDataProvider.currentWorldIndex];
			view.worldContentPath = world.worldMapContent;
			view.Init(levelDataProvider.currentWorldId, levelDataProvider.currentWorldIndex, user.shipData.currentShipSkin);

			audioService.Crossfade (MusicStreamId.Game, MusicStreamId.WorldMap, AudioId.Default);
		}

		void OnWorldMapLoadComplete ()
		{
			// Applies the orientation once the content exists, because the subscribed handler only
			// runs when the orientation changes.
			UpdateOrientation(orientationService.currentOrientation);

			loadingScreenService.FinishLoading(delegate {
				worldMapLoaded.Dispatch();
				CheckForSocialIdentityConflict();
				_viewIsSetUp = true;
				// Marks a player below the bucks activation level as a new user once, then saves.
				// The marker check keeps this from repeating.
				if (levelDataProvider.currentLevelProgress.ToInt() < settings.buyerTutorials.bucksActivateLevel && !user.progressMarkers.IsSetInNormal("newUser")) {
					user.progressMarkers.AddToNormal("newUser");
					saveUser.Dispatch(true);
				}

				if (ShouldShowShutdownWarning()) {
					managedViewEvent.Dispatch("!ShowShutdownWarning");
				}
				// Set whether or not the warning appeared, so ShouldShowShutdownWarning returns
				// false for the rest of the session.
				user.hasSeenShutDownWarningThisSession = true;
			}, 1f);
		}

		/// <summary>
		/// Runs on load and on every slow update. Clearing the flag means the resolve popup is
		/// dispatched once, and setting the flight animation to None stops the ship flight
		/// meanwhile.
		/// </summary>
		private void CheckForSocialIdentityConflict()
		{
			var shouldShowResolvePopup = uiState.identityConflict.shouldShowResolvePopup;
			if (shouldShowResolvePopup) {
				view.flightAnimation = WorldMapView.FlightAnimation.None;
				managedViewEvent.Dispatch("!ResolveIdentityConflict");
				uiState.identityConflict.shouldShowResolvePopup = false;
			}
		}

		void OnSlowUpdate (float deltaT)
		{
			if (_viewIsSetUp && !_autostartNextLevel) 
			{
				CheckForSocialIdentityConflict();
			}
		}

		protected override void OnHide ()
		{
			_acceptInput = false;
			_autostartNextLevel = false;
			dataSync.active = false;

			base.OnHide ();
		}

		public override void RefreshView ()
		{
			_autostartNextLevel = uiState.worldMap.autostartNextLevel;
			_acceptInput = !_autostartNextLevel;

			// The signal fills the list with one entry per world. It is indexed by the current
			// world, so it must hold at least currentWorldIndex + 1 lists.
			List<List<FriendProgressData>> friendsData = new List<List<FriendProgressData>>();
			getAllFriendsProgress.Dispatch(friendsData);
			view.friendsData = friendsData[levelDataProvider.currentWorldIndex];

			view.flightAnimation = uiState.worldMap.flightAnimation;
			// True when the won level is the one just before the current level. For example, with
			// currentLevelIndex 5 and animateLevelWonIndex 4, it is true.
			view.levelJustGotWon = uiState.worldMap.animateLevelWonIndex == levelDataProvider.currentLevelIndex - 1;
			view.highestPlayableLevel = GetHighestPlayableLevel(levelDataProvider.currentWorldIndex);
			view.nextWorldIsUnlocked = HasUnlockedNextWorld();
			view.isLastWorld = levelDataProvider.currentWorldIndex >= worldConfig.amountActiveWorlds-1;

			// On the player's highest world, or the world before the end-of-content point, the map
			// starts just after the highest reached level. For example, highestLevelIndex 7 with
			// highestPlayableLevel 8 gives 8, but with a cap of 6 it gives 6.
			if (user.highestWorldIndex == levelDataProvider.currentWorldIndex || 
			    settings.releaseDates.endOfContent.Previous().world == levelDataProvider.currentWorldIndex) {
				view.startLevel = Math.Min(user.highestLevelIndex + 1, view.highestPlayableLevel);
			} else {
				view.startLevel = Math.Min(levelDataProvider.currentLevelIndex, view.highestPlayableLevel);
			}

			RefreshLevelNodes();
			view.Refresh();
		}

		/// <summary>
		/// Begins from the world's last level index, caps it at one past highestLevelIndex on the
		/// highest world, and uses 0 for later worlds. It then clamps to the end-of-content level.
		/// For example, 20 levels give 19, highestLevelIndex 11 gives 12, and an end-of-content
		/// level 10 gives 10.
		/// </summary>
		private int GetHighestPlayableLevel(int world) {
			int levelCount = ProgressHelper.LevelCountForWorld(world) - 1;

			if (world == user.highestWorldIndex) {
				levelCount = Math.Min(user.highestLevelIndex + 1, levelCount);
			} else if (world >= user.highestWorldIndex + 1) {
				levelCount = 0;
			}

			if (world == settings.releaseDates.endOfContent.world && levelCount > settings.releaseDates.endOfContent.level) {
				levelCount = settings.releaseDates.endOfContent.level;
			}

			return levelCount;
		}

		private bool HasUnlockedNextWorld() {
			// Both the player's unlock and the release date of the next world's first level are
			// required.
			return user.HasUnlockedWorld(levelDataProvider.currentWorldIndex + 1) && 
				settings.releaseDates.HasReleaseDatePassed( new Progress{ world = levelDataProvider.currentWorldIndex + 1, level = 0 } );
		}

		private void RefreshLevelNodes()
		{
			List<LevelIndexItem> levelIndex = levelDataProvider.GetLevelIndexTable();
			LevelNodeVO[] levelNodeVOs = new LevelNodeVO[levelIndex.Count];
			bool isAnimatingUnlock = false;

			//Find next playable level of current world
			bool singleFlightAnimation = (uiState.worldMap.flightAnimation == WorldMapView.FlightAnimation.Single || 
				(uiState.worldMap.flightAnimation == WorldMapView.FlightAnimation.Intro && uiState.worldMap.animateUnlock));
			// Nodes at or before this progress are unlocked, and the node equal to it is the
			// current one, which shows zero stars.
			Progress nextPlayableLevelProgress = user.levelProgress.Next();

			for (int i = 0; i < levelIndex.Count; i++)
			{
				// Uses the player's current hard mode so the comparisons with
				// nextPlayableLevelProgress are made within the same mode.
				Progress currentLevelProgress = new Progress
				{
					hardMode = user.GetCurrentHardMode(),
					world = levelDataProvider.currentWorldIndex,
					level = i
				};

				var nextLevelProgress = currentLevelProgress.Next();

				bool isUnlocked = currentLevelProgress <= nextPlayableLevelProgress;
				bool isCurrentLevel = currentLevelProgress == nextPlayableLevelProgress;

				levelNodeVOs[i] = new LevelNodeVO 
				{
					label = currentLevelProgress.ToIntIgnoringHardMode().ToString(),
					isUnlocked = isUnlocked,
					starsAmount = isCurrentLevel ? 0 : user.GetStars(levelDataProvider.currentWorldIndex, i),
					showUnlock = (singleFlightAnimation && _autostartNextLevel && uiState.worldMap.animateUnlock && 
						currentLevelProgress == nextPlayableLevelProgress &&
						settings.releaseDates.HasReleaseDatePassed(nextLevelProgress)),
					animateStarsEarned = uiState.worldMap.animateLevelWonIndex == i,
					showTimeLocked = !settings.releaseDates.HasReleaseDatePassed(currentLevelProgress),
					showCollectibles = collections.IsCollectionLevel(currentLevelProgress)
				};
				// The view learns whether any node is animating an unlock. That needs a single
				// flight, or an intro flight with animateUnlock, plus autostart and a released
				// next level.
				isAnimatingUnlock |= levelNodeVOs[i].showUnlock;
			}

			view.isAnimatingUnlock = isAnimatingUnlock;
			view.levelNodeVOs = levelNodeVOs;
		}

		private string GetReleaseDateText(int worldIndex, int levelIndex)
		{
			string releaseDate = string.Empty;
			var date = settings.releaseDates.GetReleaseDate (new Progress { world=worldIndex, level=levelIndex } );
			// Returns an empty string when no date is set, which GetReleaseDate reports as
			// MinValue, or when the date has already passed.
			if (date != DateTime.MinValue && !settings.releaseDates.HasReleaseDatePassed (date)) {
				releaseDate = localizationService.GetText ("worldmap_date", date.ToString ("yyyy"), date.Month, date.Day);
			}
			return releaseDate;
		}

		private void OnLevelClicked (int index)
		{	
			// Clicks are dropped while input is disabled. Otherwise the press sound plays and the
			// start runs after DELAY_LEVEL_SELECT through the delayed execution signal.
			if (!_acceptInput) {
				return;
			}
			audioService.Play (AudioId.WorldMapLevelNodePressed);
			delayedExecution.Dispatch (DELAY_LEVEL_SELECT, () => {
				HandleStartLevel (index);
			});
		}

		private void OnNextWorldReached ()
		{
			// If the next world's first level is not yet released, a loading screen leads to the
			// end-of-content screen. Otherwise the next world loads.
			Progress endOfContent = new Progress { world = levelDataProvider.currentWorldIndex + 1, level = 0 };
			bool showEndOfContent = !settings.releaseDates.HasReleaseDatePassed (endOfContent);

			if (showEndOfContent) {
				Log.Info("WORLD MAP: END OF CONTENT REACHED");
				var managedViewEvent_ = managedViewEvent;
				loadingScreenService.StartLoading(() => {
					managedViewEvent_.Dispatch("!EndOfContent"); } );
			} else {
				loadWorldAsync.Dispatch(levelDataProvider.currentWorldIndex + 1);
			}
		}

		private void OnPreviousWorldReached ()
		{
			// World 0 has no previous world to load.
			if (levelDataProvider.currentWorldIndex > 0) {
				loadWorldAsync.Dispatch(levelDataProvider.currentWorldIndex - 1, SetWorldAndLoadAsync.Context.Backwards);
			}
		}

		private void OnPrepareCredits() {
			managedViewEvent.Dispatch("!ShowCredits");
		}

		private void UpdateOrientation(ScreenOrientation orientation)
		{
			view.SetOrientation (orientation);
		}

		/// <summary>
		/// The time-lock check comes first, so an unreleased level shows end-of-content even when
		/// it is unlocked. A locked level only re-applies the input flag to the view.
		/// </summary>
		private void HandleStartLevel (int index)
		{
			Progress progress = new Progress 
			{ 
				hardMode = user.GetCurrentHardMode(), 
				world = levelDataProvider.currentWorldIndex, 
				level = index
			};

			bool levelIsLocked = !user.HasUnlockedLevel (progress);
			bool levelIsTimeLocked = !settings.releaseDates.HasReleaseDatePassed (progress);

			if (levelIsTimeLocked) {
				Log.Info("WORLD MAP: LEVEL TIME LOCKED");
				var managedViewEvent_ = managedViewEvent;
				loadingScreenService.StartLoading(() => {
					managedViewEvent_.Dispatch("!EndOfContent"); } );
				return;
			}

			if (!levelIsLocked) {
				// Hack: We allow to click over clamps (see View) so we may get to overflow race levels
				var levelIndex = levelDataProvider.GetLevelIndexTable ();
				if (Log.Assert (index < levelIndex.Count, "Try to start level with out of range index = " + index)) {
					startLevel.Dispatch (index);
					_acceptInput = false;
				}
			}

			view.inputEnabled = _acceptInput;
		}
			
		/// <summary>
		/// Only the first matching branch runs, in priority order: credits, bucks tutorial, daily
		/// claim, starter pack, hard-mode unlock, then auto-start or re-enable input. The hard-mode
		/// flag is cleared on every path.
		/// </summary>
		private void OnShipReachedTarget (int levelIndex)
		{
			if (IsCreditNode(levelIndex)) {
				startCredits.Dispatch();
			} else if (uiState.worldMap.showBucksTutorial || user.progressMarkers.IsSetInNormal("startedBucks") && !user.progressMarkers.IsSetInNormal("giftedBucks")) {
				uiState.worldMap.showBucksTutorial = true;
				uiState.appHud.tutorialMode = true;
				managedViewEvent.Dispatch("!BucksTutorial");
			} else if (uiState.dailyBucks.shouldShowClaimPopup) {
				// Flags the starter pack to appear when the claim popup closes.
				uiState.dailyBucks.shouldShowStarterPackOnClose = true;
				managedViewEvent.Dispatch("!ShowDailyBucksClaim");
				uiState.dailyBucks.shouldShowClaimPopup = false;
			} else if (uiState.starterPack.showStarterPackPopup) {
				var managedViewEvent_ = managedViewEvent;
				// Returns to the world map after the shop finishes, whether or not the purchase
				// succeeded.
				uiState.shop.onPurchaseFinished = delegate (bool success) {
					managedViewEvent_.Dispatch("!ShowWorldMap");
				};
				managedViewEvent.Dispatch("!ShowStarterPack");
				uiState.starterPack.showStarterPackPopup = false;
				uiState.starterPack.trackingOrigin = UIState.StarterPack.TrackingOrigin.Popup;
			} else if (uiState.worldMap.showHardModeUnlocked) {
				// HigherUnlock applies when the player's hard mode is already above 0.
				uiState.hardModeUnlocked.state = user.levelProgress.hardMode > 0 ? HardModeUnlockedView.State.HigherUnlock : HardModeUnlockedView.State.InitialUnlock;
				managedViewEvent.Dispatch("!ShowHardModeUnlocked");			
			} else {
				var inViewActiveState = uiFlow.GetViewState (_screenId) == UIFlow.ViewState.Active;
				var nextPlayableLevelProgress = new Progress{ world = levelDataProvider.currentWorldIndex, level = levelDataProvider.currentLevelIndex };
				var levelIsTimeLocked = !settings.releaseDates.HasReleaseDatePassed(nextPlayableLevelProgress);

				// Starts automatically only while the view is active. A time-locked level with a
				// full flight also starts here, which routes HandleStartLevel to the
				// end-of-content screen.
				if (inViewActiveState && (_autostartNextLevel || 
					(levelIsTimeLocked && uiState.worldMap.flightAnimation == WorldMapView.FlightAnimation.Full)))
				{
					StartCurrentLevel ();
				}
				else
				{
					_autostartNextLevel = false;
					_acceptInput = true;
				}
				// Clears the one-shot map state so the next refresh does not repeat flights or
				// animations.
				uiState.worldMap.Reset ();
			}

			uiState.worldMap.showHardModeUnlocked = false;
		}

		private void StartCurrentLevel()
		{
			HandleStartLevel (levelDataProvider.currentLevelIndex);
		}

		protected override void OnStateChanged ()
		{
			base.OnStateChanged ();
			// Input is allowed only while the view is active and no automatic start is pending.
			_acceptInput = _viewState == UIFlow.ViewState.Active && !_autostartNextLevel;
			view.inputEnabled = _acceptInput;
		}

		/// <summary>
		/// After the shutdown date, the count of shutdown notices seen is compared with
		/// showWarningCount. Before it, the count of warnings seen is used. The warning also needs
		/// the feature enabled, no display this session, and progress beyond showWarningMinLevel.
		/// </summary>
		private bool ShouldShowShutdownWarning() {
			var shouldShow = false;
			if (settings.shutdownDate < DateTime.Now) {
				shouldShow = user.seenShutdownCount < settings.showWarningCount;
			} else {
				shouldShow = user.seenWarningCount < settings.showWarningCount;
			}
			return settings.showWarningForShutdown && !user.hasSeenShutDownWarningThisSession && shouldShow && user.levelProgress > new Progress(settings.showWarningMinLevel);
		}

		/// <summary>
		/// The credits node sits one past the last level index. For example, with 15 table entries,
		/// index 15 in the last active world is the credits node.
		/// </summary>
		private bool IsCreditNode(int levelIndex) {
			return levelDataProvider.currentWorldIndex >= worldConfig.amountActiveWorlds-1 && levelIndex == levelDataProvider.GetLevelIndexTable().Count;
		}
	}
}
