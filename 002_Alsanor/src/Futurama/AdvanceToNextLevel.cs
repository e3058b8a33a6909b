/*
 * Decides where the player goes after a level ends; it runs as a command whose injected properties
 * supply the services and signals it uses. It removes the finished game and computes the following
 * world and level. It then stops at the first branch that matches: credits after the last world,
 * end of content when the release date has not passed, a content-missing prompt, or one post-level
 * popup. Those exits all go through ContinueWith, which dispatches a screen event from the
 * loading-screen callback. Otherwise it writes the new level to the level data provider and then
 * flies the avatar on the world map, restarts straight into the level, or restores the old level
 * and shows the world map.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class AdvanceToNextLevel : strange.extensions.command.impl.Command
    {
        /// <summary>
        /// Passed to the content-missing check and also stored in uiState.contentMissing, so the
        /// prompt screen sees the same setting that produced the prompt.
        /// </summary>
        const bool ONLY_CHECK_REQUIRED_CONTENT = false;

        /// <summary>
        /// Prefix for the screen events this command sends, joined as screenId + "!" + event name.
        /// </summary>
        [Inject]
        public string screenId { get; set; }
        /// <summary>
        /// Read together with isNewLevel to choose among the three endings at the bottom of
        /// Execute.
        /// </summary>
        [Inject]
        public bool autoStartNextLevel { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public RemoveGameSignal removeGame { get; set; }
        [Inject]
        public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }
        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }
        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public CheckWorldAssetAvailableSignal worldContentAvailable { get; set; }
        [Inject]
        public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }
        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }
        [Inject]
        public IRateUsStatistics rateUsStatistics { get; set; }
        [Inject]
        public IUIState uiState { get; set; }
        [Inject]
        public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }
        [Inject]
        public ITimeService timeService { get; set; }
        [Inject]
        public IPricing pricing { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        [Inject]
        public IFacebookService facebookService { get; set; }
        [Inject]
        public SaveUserSignal saveUser { get; set; }
        [Inject]
        public IWorldConfig worldConfig { get; set; }
        [Inject]
        public IPaymentService paymentService { get; set; }
        [Inject]
        public GameFinishedSignal gameFinished { get; set; }

        public override void Execute()
        {
            // Dispatched before any branch, so the finished game is removed even when the command
            // exits early.
            removeGame.Dispatch();
            int oldWorldIndex = levelDataProvider.currentWorldIndex;
            int oldLevelIndex = levelDataProvider.currentLevelIndex;
            
            int newWorldIndex = oldWorldIndex;
            // When the incremented index reaches the count of the level index table, for example
            // 10 of 10, the next world begins at level 0.
            int newLevelIndex = oldLevelIndex + 1;
            bool isNewLevel = false;

            
            // advance to next
           
            if (newLevelIndex >= levelDataProvider.GetLevelIndexTable().Count) 
            {
                ++newWorldIndex;
                newLevelIndex = 0;
            }
            
            
            // Built from the new indices and used for the release-date check, the content check
            // and the content-missing state, the last two via ToInt.
            Progress newLevelProgress = new Progress()
            {
                world = newWorldIndex,
                level = newLevelIndex
            };
            
            // check last world (show credits)
            if (worldConfig.worlds.Count <= newWorldIndex) 
            {
                // Past the last configured world the credits flight plays, and the level data
                // provider keeps the finished level.
                uiState.worldMap.Reset();
                uiState.worldMap.flightAnimation = WorldMapView.FlightAnimation.Credits;
                ContinueWith("AdvanceAvatar");
                return;
            }
            // check if new level is available
            else if (settings.releaseDates.HasReleaseDatePassed(newLevelProgress) == false) 
            {
                // An unreleased next level ends here as well, before any level or user state is
                // changed.
                ContinueWith("EndOfContent");
                return;
            }
        

            // move to next level
            isNewLevel = (user.isMaxLevelNew && (newWorldIndex > user.highestWorldIndex || newLevelIndex > user.highestLevelIndex));

            // True only for level 0 of the world right after the user's highest world; for
            // example, highest world 2 and new world 3 at level 0. It later selects the Intro
            // flight and a level-won index of -1.
            bool isFirstLevelOfNewWorld = ((newWorldIndex - 1) == user.highestWorldIndex && newLevelIndex == 0);
            // check if allowed to autostart
            {
                // The value is read right after Dispatch, so the signal's handler must fill it
                // during the dispatch.
                var contentShouldShow = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
                shouldShowContentMissing.Dispatch(newLevelProgress.ToInt(), ONLY_CHECK_REQUIRED_CONTENT, contentShouldShow);
                
                // Any prompt other than None stops advancing; only the required-content case also
                // writes a warning to the log.
                if (contentShouldShow.value != ShouldShowContentMissing.ContentMissingPrompt.None)
                {
                    if (contentShouldShow.value == ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing)
                    {
                        Log.Warning("ADVANCE TO NEXT LEVEL : CONTENT MISSING WORLD = " + newLevelIndex, string.Empty);
                    }
                    // Written before ContinueWith so the ContentMissing screen finds the level and
                    // the prompt kind in uiState.
                    uiState.contentMissing.onlyCheckRequiredContent = ONLY_CHECK_REQUIRED_CONTENT;
                    uiState.contentMissing.globalLevelIndex = newLevelProgress.ToInt();
                    uiState.contentMissing.contentMissingPrompt = contentShouldShow.value;
                    ContinueWith("ContentMissing");
                    return;
                }
            }
            
            // let's pop stuff
            if (user.shouldShowPostLevelWindows) 
            {
                // Cleared before the checks, so a call that shows a popup and returns leaves it
                // false; the next call then skips the popups and advances.
                user.shouldShowPostLevelWindows = false;

                if (ShouldShowDailBucks()) 
                {
                    // Setting the marker makes ShouldShowDailBucks false from then on, so this
                    // popup is offered once.
                    user.progressMarkers.AddToNormal("dbpopup");
                    trackingService.TrackEvent("Offer", new Dictionary<string, object> { 
                    {"st1", "Open"},
                    {"st2", "hc_subscription"},
                    {"st3", "Popup"} });
                    ContinueWith("ShowDialyBucksPopup");
                    return;
                }
                if (ShouldShowLikeUsPopup()) 
                {
                    ContinueWith("ShowLikeUs");
                    return;
                }

				Log.DebugFormat("facebookService.state {0}", facebookService.state);
				// The login popup is considered only while not logged in, and the invite popup
				// only while logged in.
				if(facebookService.state != FacebookState.LoggedIn)
                {
					if(ShouldShowFacebookLoginPopup())
					{
						ContinueWith("ShowFacebookLogin");
						// Next login prompt threshold is the current progress plus the repeat
						// interval; for example, progress 40 and interval 10 give 50.
						user.askToFacebookLoginAfterLevel = levelDataProvider.currentLevelProgress.ToInt() + settings.facebookLogin.repeatLevelInterval;
						// Counted against settings.facebookLogin.repeatAmount in
						// ShouldShowFacebookLoginPopup.
						user.showedFacebookLoginPopupAmount += 1;

						bool saveNow = true;
						saveUser.Dispatch(saveNow);
						return;
					}
				}
				else if (ShouldShowFacebookInvitePopup())
				{
                    // Set before AskFriends so that screen opens in invite mode.
                    uiState.mfs.type = "invite";
					ContinueWith("AskFriends");
					// Same threshold rule as the login popup, using the invite repeat interval.
					user.askForFacebookInviteAfterLevel = levelDataProvider.currentLevelProgress.ToInt() + settings.facebookInvite.repeatLevelInterval;

					bool saveNow = true;
					saveUser.Dispatch(saveNow);
					return;
				}
            }
            // Set again once the popup stage is passed, so the next finished level considers
            // popups again.
            user.shouldShowPostLevelWindows = true;
            
            // set new level
            levelDataProvider.SetHardMode(user.GetCurrentHardMode());
            levelDataProvider.SetCurrentWorld(newWorldIndex);
            levelDataProvider.SetCurrentLevel(newLevelIndex);
            currentLevelIndexChanged.Dispatch();
                
            // check fake friends
            bool checkFakeFriends = (isNewLevel && levelDataProvider.currentLevelProgress < FakeFriendsConstant.startDynamicProgression);
            // currentLevelProgress now refers to the new level, so fake friends are updated only
            // for a new level below FakeFriendsConstant.startDynamicProgression.
            if (checkFakeFriends) 
            {
                updateFakeFriendsProgress.Dispatch(true);
            }
            
            // set to no new as we advanced
            user.isMaxLevelNew = false;
            
            
            // don't start next level - return to world map
            if (isNewLevel && autoStartNextLevel) 
            {
                // Retain holds the command open until Release runs in the loading callback, so the
                // injected members are still usable there.
                Retain();
                loadingScreenService.StartLoading(() =>
                {
                    // The first level of a new world gets the Intro flight with no level-won
                    // animation (-1); otherwise the Single flight animates the user's highest
                    // level index.
                    WorldMapView.FlightAnimation animation = (isFirstLevelOfNewWorld ? WorldMapView.FlightAnimation.Intro : WorldMapView.FlightAnimation.Single);
                    uiState.worldMap.Reset();

                    uiState.worldMap.autostartNextLevel = true;
                    uiState.worldMap.flightAnimation = animation;
                    uiState.worldMap.animateLevelWonIndex = (isFirstLevelOfNewWorld ? -1 : user.highestLevelIndex);
                    // At the buyer-tutorial level, autostart is turned off and the tutorial event,
                    // which has no screen prefix, replaces the avatar flight.
                    if (ShouldShowBuyerTutorial(levelDataProvider.currentLevelProgress.ToInt()))
                    {
                        uiState.appHud.tutorialMode = true;
                        uiState.worldMap.autostartNextLevel = false;
                        managedViewEvent.Dispatch("!BucksTutorial");
                    }
                    else
                    {
                        managedViewEvent.Dispatch("" + screenId + "!AdvanceAvatar");
                    }
                    Release();
                });
            }
            // start next level - don't return to world map
            else if (autoStartNextLevel) 
            {
                // Restarts directly into the new level with no loading screen: first the
                // screen-specific cleanup, then the global restart event.
                managedViewEvent.Dispatch("" + screenId + "!RestartCleanup");
                managedViewEvent.Dispatch("!Restart");
            }
            // don't start next level return to same level on world map
            else 
            {
                // Puts the provider back on the finished world and level so the world map opens
                // there; the user flags changed above stay changed.
                levelDataProvider.SetHardMode(user.GetCurrentHardMode());
                levelDataProvider.SetCurrentWorld(oldWorldIndex);
                levelDataProvider.SetCurrentLevel(oldLevelIndex);
                uiState.worldMap.Reset();
                ContinueWith("ShowWorldMap");
            }
        }

        /// <summary>
        /// Copies managedViewEvent into a local that the loading callback uses; with a screenId of
        /// X and the event ShowLikeUs, the dispatched string is X!ShowLikeUs.
        /// </summary>
        void ContinueWith(string eventString)
        {
            var currentManagedViewEvent = managedViewEvent;
            loadingScreenService.StartLoading(() =>
            {
                currentManagedViewEvent.Dispatch(screenId + "!" + eventString);
            });
        }

        /// <summary>
        /// All conditions must hold: progress at least the popup level, marker unset, validated
        /// time past the subscription end date, daily bucks enabled, and either enabled for payers
        /// or the player is not a payer.
        /// </summary>
        bool ShouldShowDailBucks()
        {
            return 
                (levelDataProvider.currentLevelProgress.ToInt() >= settings.dailyBucksPopupLevel &&
                !user.progressMarkers.IsSetInNormal("dbpopup") &&
                timeService.isTimeValidated &&
                timeService.currentMinTime.Date > user.dailyBucks.subscriptionEnd &&
                pricing.dailyBucksEnabled &&
                (pricing.dailyBucksEnabledForPayers || !trackingService.playerIsPayer));

        }

        bool ShouldShowLikeUsPopup()
        {
            var userRatedRecently = false;

            // Any non-empty ratedVersion counts as rated, whatever version it names.
            userRatedRecently = !String.IsNullOrEmpty(user.ratedVersion);

            // An askToRateUsAfterLevel of 0 means no threshold; otherwise the current progress
            // must reach it.
            return 	(!user.HasCrashedRecently())		&& 
                    (levelDataProvider.currentLevelProgress.ToInt() >= settings.showRateUsAfterLevel) 	&&
                    (lastRoundStatistics.result == LastRoundStatistics.Result.Won) 							&&
                    (rateUsStatistics.roundsInCurrentSession >= settings.minimumRoundsToShowRateUs)			&&
                    (user.showRateUsScreen)																				&&
                    (userRatedRecently == false) 									&&
                    (user.askToRateUsAfterLevel == 0 ? true : (levelDataProvider.currentLevelProgress.ToInt() >= user.askToRateUsAfterLevel));

        }

		bool ShouldShowFacebookLoginPopup()
		{
			// Stops once the login reward has been received or the shown count reaches
			// repeatAmount; a threshold of 0 means none is set.
			return 	(!user.HasCrashedRecently())		&& 
                    (!user.recievedFacebookLoginReward) &&
					(levelDataProvider.currentLevelProgress.ToInt() >= settings.facebookLogin.afterLevel) 	&& 
					(lastRoundStatistics.result == LastRoundStatistics.Result.Won) 							&&
					(user.showedFacebookLoginPopupAmount < settings.facebookLogin.repeatAmount)				&&
					(user.askToFacebookLoginAfterLevel == 0 ? true : (levelDataProvider.currentLevelProgress.ToInt() >= user.askToFacebookLoginAfterLevel));
		}

		bool ShouldShowFacebookInvitePopup()
		{
			// Unlike the login popup, the invite has no shown-count limit; only the progress
			// threshold spaces it out.
			return 	(!user.HasCrashedRecently())		&&
					(levelDataProvider.currentLevelProgress.ToInt() >= settings.facebookInvite.afterLevel) 	&& 
					(lastRoundStatistics.result == LastRoundStatistics.Result.Won) 							&&
					(user.askForFacebookInviteAfterLevel == 0 ? true : (levelDataProvider.currentLevelProgress.ToInt() >= user.askForFacebookInviteAfterLevel));
		}


		bool IsWorldContentAvailable(int worldIndex)
		{
			// Uses the same pattern as the content check: the signal's handler fills the
			// ReturnValue during Dispatch.
			var worldAvailable = new ReturnValue<bool>();
			worldContentAvailable.Dispatch(worldIndex, worldAvailable);
			return worldAvailable.value;
		}

        bool ShouldShowBuyerTutorial(int level)
        {
            // Matches only the exact level equal to bucksActivateLevel, and only while payments
            // are enabled, the tutorial is enabled and the giftedBucks marker is unset.
            return level == settings.buyerTutorials.bucksActivateLevel && !paymentService.paymentsDisabled && settings.buyerTutorials.bucksTutorialEnabled && !user.progressMarkers.IsSetInNormal("giftedBucks");
        }

    }
}
