/*
 * Moves the player onto a world map for the injected world index and load context. Unavailable
 * worlds are routed to the game-finished signal or the end-of-content view. Missing required
 * content shows the content-missing view, and a retry that re-dispatches this signal is armed for
 * when the download finishes. Otherwise it sets hard mode, world and level on the level data
 * provider and shows the world map. This happens directly for Initial, and behind the loading
 * screen for any other context. Execute retains the command and LoadWorld releases it, so the
 * command stays alive while the loading-screen callback is pending.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class SetWorldAndLoadAsync : Command
	{
		/// <summary>
		/// Passed to the content check and stored in uiState, so the check and the content-missing
		/// view use the same mode.
		/// </summary>
		private const bool ONLY_CHECK_REQUIRED_CONTENT = true;

		/// <summary>
		/// Initial skips the loading screen and runs the starter-pack and daily-bucks checks.
		/// Initial and MetaMap target the level after the highest one reached. Backwards plays the
		/// End flight animation, and HardMode can raise the hard-mode-unlocked flag.
		/// </summary>
		public enum Context
		{
			None,
			Backwards,
			Initial,
			MetaMap,
			HardMode,
		};

		[Inject]
		public int worldIndex { get; set; }
		
		[Inject]
		public Context loadContext { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }
		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }
		
		[Inject]
		public IUIState uiState { get; set; }
		
		[Inject]
		public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }
		
		[Inject]
		public CheckForStarterPackSignal checkForStarterPack { get; set; }

		[Inject]
		public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public GameFinishedSignal gameFinished { get; set; }
		
		[Inject]
		public IShop shop { get; set; }

		public override void Execute()
		{
			if(worldIndex < 0)
			{
				Log.Error("LOAD WORLD : SELECTED WORLD INDEX INVALID INDEX = " + worldIndex);
				return;
			}

			if(UserHasReachedEndOfContent(worldIndex))
			{
				// The signal is copied into a local, so the delegate captures that reference
				// instead of reading the property when it runs.
				var managedViewEvent_ = managedViewEvent;
				// A world past the configured list means the game is finished. An inactive or
				// unreleased world shows the end-of-content view instead.
				if(worldIndex >= worldConfig.worlds.Count)
				{
					gameFinished.Dispatch();
				}
				else
				{
					loadingScreenService.StartLoading( delegate
					{
						managedViewEvent_.Dispatch("!EndOfContent");
					});
				}
				return;
			}
			
			int levelIndex = GetTargetLevelIndex(worldIndex);
			Progress levelProgress = new Progress() { world = worldIndex, level = levelIndex };
			// The world and level pair is flattened to the global index that the content check
			// expects.
			int globalLevelIndex = levelProgress.ToInt();
			
			var contentMissingPrompt = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
			shouldShowContentMissing.Dispatch(globalLevelIndex, ONLY_CHECK_REQUIRED_CONTENT, contentMissingPrompt);
			if(contentMissingPrompt.value != ShouldShowContentMissing.ContentMissingPrompt.None)
			{
				// These fields feed the content-missing view. onDownloadFinished re-dispatches
				// this signal with the same world index behind a new loading screen.
				uiState.contentMissing.onlyCheckRequiredContent = ONLY_CHECK_REQUIRED_CONTENT;
				uiState.contentMissing.globalLevelIndex = globalLevelIndex;
				uiState.contentMissing.contentMissingPrompt = contentMissingPrompt.value;
				
				var setWorldAndLoadAsync_ = setWorldAndLoadAsync;
				var worldIndex_ = worldIndex;
				var loadingScreenService_ = loadingScreenService;
				uiState.contentMissing.onDownloadFinished = delegate
				{
					loadingScreenService_.StartLoading( delegate
				    {
						setWorldAndLoadAsync_.Dispatch(worldIndex_);
					});
				};

				var managedViewEvent_ = managedViewEvent;
				loadingScreenService.StartLoading( delegate
				{
					managedViewEvent_.Dispatch("!ContentMissing");
				});
				return;
			}
			
			// Hard mode is set before world and level, matching the order the provider receives
			// them.
			levelDataProvider.SetHardMode(user.GetCurrentHardMode());
			levelDataProvider.SetCurrentWorld(worldIndex);
			levelDataProvider.SetCurrentLevel(levelIndex);
			
			WorldMapView.FlightAnimation flightAnimation = GetFlightpathAnimation(levelIndex);
			// Balanced by Release at the end of LoadWorld. For Initial, LoadWorld runs
			// synchronously before Execute returns.
			Retain();
			if(loadContext == Context.Initial)
			{
				LoadWorld(flightAnimation);
			}
			else
			{
				loadingScreenService.StartLoading( delegate
				{
					LoadWorld(flightAnimation);
				});
			}
		}
		
		/// <summary>
		/// The default is level 0. For Initial or MetaMap on the player's highest world, the target
		/// is the level after the highest one, capped at the last level. For example, highest 9 in
		/// a 10-level set gives min(10, 9) = 9. The result is then capped at the end-of-content
		/// level when this is the end-of-content world.
		/// </summary>
		private int GetTargetLevelIndex(int world)
		{
			int levelIndex = 0;
			string levelset = levelDataProvider.worlds[world];
			
			if(loadContext == Context.Initial || loadContext == Context.MetaMap)
			{	
				if(world == user.highestWorldIndex)
				{
					levelIndex = Math.Min(user.highestLevelIndex + 1, levelDataProvider.GetLevelIndexTable(levelset).Count - 1);
				}
			}
			
				// end of content limit
			if(world == settings.releaseDates.endOfContent.world && levelIndex > settings.releaseDates.endOfContent.level)
			{
				levelIndex = settings.releaseDates.endOfContent.level;
			}
			
			return levelIndex;
		}

		private bool UserHasReachedEndOfContent(int world)
		{
			// Short-circuit order: the active-flag and release-date tests run only for a world
			// inside levelDataProvider.worlds.
			return world >= levelDataProvider.worlds.Count ||
				!worldConfig.worlds[world].isActive ||
				settings.releaseDates.HasReleaseDatePassed(new Progress{ world = world, level = 0 }) == false;
		}

		private WorldMapView.FlightAnimation GetFlightpathAnimation(int nextLevelIndex)
		{
			// Backwards gives End, a target of level 0 gives Intro, and everything else gives
			// Full.
			WorldMapView.FlightAnimation flightAnimation = WorldMapView.FlightAnimation.Full;
			
			if(loadContext == Context.Backwards)
			{
				flightAnimation = WorldMapView.FlightAnimation.End;
			}
			else if(nextLevelIndex == 0)
			{
				flightAnimation = WorldMapView.FlightAnimation.Intro;
			}

			return flightAnimation;
		}

		private void LoadWorld(WorldMapView.FlightAnimation flightAnimation)
		{
			if(loadContext != Context.Initial)
			{
				// Except on the initial load, existing views are cleared before the map is shown.
				managedViewEvent.Dispatch("!Clear");
			}
			uiState.worldMap.Reset();
			uiState.worldMap.flightAnimation = flightAnimation;

			if(loadContext == Context.Initial)
			{
				checkForStarterPack.Dispatch();

				// With payments disabled, daily bucks restart when a subscription was started once
				// (its start is not DateTime.MinValue) but is no longer active.
				if(settings.disablePayments && !user.dailyBucks.IsSubcriptionActive() && user.dailyBucks.subscriptionStart != DateTime.MinValue)
				{
					user.dailyBucks.StartDailyBucks(shop.dailyBucksConfig.duration, shop.dailyBucksConfig.amount);
				}

				// Daily Bucks initial popup check 
				bool dailyBucksConditionsMet = true;
				// Whole days since the subscription began; a start 2.7 days ago gives day 2. The
				// popup is flagged when that day's slot is unclaimed, today's date is after
				// lastClaim, and the subscription is active.
				int currentDay = (int)Math.Floor((Time.Now() - user.dailyBucks.subscriptionStart).TotalDays);
				if(currentDay >= 0 &&
				   currentDay < user.dailyBucks.claimedDays.Length &&
				   user.dailyBucks.claimedDays[currentDay] == false)
				{
					if(Time.Now().Date > user.dailyBucks.lastClaim)
					{
						dailyBucksConditionsMet = false;
					} 
				}
				uiState.dailyBucks.shouldShowClaimPopup = !dailyBucksConditionsMet && user.dailyBucks.IsSubcriptionActive();
			}

			// True on Initial, or in HardMode with hardModeActive, once the next progress step
			// lies past the last world. For example, with 5 worlds and a next world index of 5,
			// the test 5 <= 5 holds.
			uiState.worldMap.showHardModeUnlocked = loadContext == Context.Initial && worldConfig.worlds.Count <= user.levelProgress.Next().world ||
                                                    loadContext == Context.HardMode && worldConfig.worlds.Count <= user.levelProgress.Next().world && user.hardModeActive;
			managedViewEvent.Dispatch("!ShowWorldMap");
			Release();
		}
	}
}
