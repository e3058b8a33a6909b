/*
 * Drives the screen shown after a level is won. It fills the view with localized titles, the
 * round's stars and score, the world, the Facebook button, collectibles progress and a companion
 * bark, then routes the view's next, retry, quit and collections buttons to signals that leave the
 * screen. WireUp and TearDown add and remove the same handlers. The first RefreshView after
 * registration animates; later refreshes, triggered by updateAppUI, redraw without animation.
 * Every button action passes through IfAcceptingInput and ShowInterstitialIfWanted before it
 * dispatches.
 */
using Alsanor.Measurement;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The mediator of the view associated with the Won screen.
	/// </summary>
	public class WonMediator : InterstitialEnabledManagedMediator<IWonView>
	{
		[Inject] public IUser                         user                    { get; set; }
		[Inject] public ILastRoundStatistics          lastRoundStatistics     { get; set; }
		[Inject] public ILevelDataProvider            levelDataProvider       { get; set; }
		[Inject] public RestartLevelSignal            restartLevel            { get; set; }
		[Inject] public AdvanceToNextLevelSignal      advanceToNextLevel      { get; set; }
		[Inject] public UpdateAppUISignal             updateAppUI             { get; set; }
		[Inject] public ISettings                     settings                { get; set; }
		[Inject] public IBarks                        barks                   { get; set; }
		[Inject] public UnlockTwitchesSignal          unlockTwitches          { get; set; }
		[Inject] public HideTwitcherNotificationSignal hideTwitcherNotification { get; set; }
		[Inject] public ILoadingScreenService         loadingScreenService    { get; set; }
		[Inject] public ICollections                  collections             { get; set; }
		[Inject] public IUIState                      uiState                 { get; set; }
		[Inject] public ShowCollectionsSignal         showCollections         { get; set; }
		[Inject] public IEvents                       events                  { get; set; }
		[Inject] public IFacebookService              facebookService         { get; set; }

		/// <summary>
		/// True from registration until the end of the first RefreshView, so stars, score and
		/// collectibles animate only once per registration.
		/// </summary>
		bool _animate;
		
		public override void OnRegister()
		{
			base.OnRegister();
			_animate			= true;
		}

		protected override void WireUp()
		{
			view.onNext				+= StartNextLevel;
			view.onRetry			+= Restart;
			view.onQuit				+= Quit;
			view.onCollections		+= OnCollections;
			// Any later dispatch of updateAppUI redraws the whole screen through RefreshView.
			updateAppUI.AddListener(RefreshView);
		}
		
		protected override void TearDown()
		{
			view.onNext				-= StartNextLevel;
			view.onRetry			-= Restart;
			view.onQuit				-= Quit;
			view.onCollections		-= OnCollections;
			updateAppUI.RemoveListener(RefreshView);
		}

		override public void RefreshView()
		{
			// Level number with hard mode ignored, used for both titles and for picking the bark.
			int   levelProgress = levelDataProvider.currentLevelProgress.ToIntIgnoringHardMode();

			// first the texts:
			view.titleText                  = localizationService.GetText("ui_start_title", levelProgress);
			view.nextButtonText             = localizationService.GetText("button_next");
			view.faceBookDescriptionText    = localizationService.GetText("ui_start_facebook_login_description");

			// hard mode stuff
			view.hardModeTitleText          = localizationService.GetText("ui_start_title", levelProgress);
			view.hardModeSubtitleText       = localizationService.GetText("ui_start_hardmode", levelDataProvider.currentLevelProgress.hardMode);
			// The hard-mode title is shown only when the user has hard mode active.
			view.showHardModeTitle          = user.hardModeActive;

			// then the numbers:
			string              statsScoreLabel = localizationService.GetText("ui_score");

			string              thousandsSeparator = localizationService.GetText("thousands_separator");
			int                 unlockedStars = lastRoundStatistics.stars;
			int                 score = lastRoundStatistics.score;

			// world
			view.SetWorld(levelDataProvider.currentWorldId);

			// and animation:
			view.SetStars(unlockedStars, _animate);
			view.SetScore(score, statsScoreLabel, thousandsSeparator,_animate, unlockedStars);


			// Collectibles show only if the collections world is unlocked, the feature is
			// available in settings, the user is on their furthest level, and either this is the
			// level's first win or the next level is the end of content. For example, replaying an
			// already-won earlier level fails the first-win and furthest-level tests and hides
			// them.
			bool collectiblesActive = user.levelProgress >= collections.unlockWorldLevel &&
			                          settings.abTests.collectionsAvailable &&
			                          (
				                          lastRoundStatistics.wonForTheFirstTime ||
			                              settings.releaseDates.endOfContent == levelDataProvider.currentLevelProgress.Next()
			                          ) &&
			                          user.levelProgress == levelDataProvider.currentLevelProgress;
			// Collectibles animate only when they are shown and this is the first refresh.
			view.SetCollectiblesActive(collectiblesActive, collectiblesActive && _animate, false);

			// facebook
			view.SetFacebookButtonActive(facebookService.state == FacebookState.LoggedOut);
			// collectibles
			if (collectiblesActive)
			{
				// Position of the unlock entry whose required round count equals the rounds played
				// in the current period.
				int currentUnlockIndex = collections.cardsUnlockInfo.IndexOf(collections.cardsUnlockInfo.Find(o => o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod));
				view.SetupCollectibles(new CollectiblesProgressView.ViewData
				{
					cardsUnlockInfo = collections.cardsUnlockInfo,
					roundsPlayed = user.collectionsData.roundsPlayedInPeriod,
					numCardsToClaim = user.collectionsData.cardsToClaim.Count,
					cardUnlockedIndex = currentUnlockIndex,
					resetTime = user.collectionsData.periodStart.AddHours(collections.periodHours),
					resetText = localizationService.GetText("ui_collections_reset"),
					animate = uiState.collections.animateProgress,
					doubleCardsEventActive = events.currentEventType == EventTypeId.DoubleCards
				}, audioService);
			}


			// Bark
			SetBark(unlockedStars);

			// be done:
			_animate = false;
			// Clearing the flag stops later refreshes from replaying the progress animation.
			uiState.collections.animateProgress = false;
		}
		
		private void SetBark(int stars)
		{
			string         titleKey          = string.Empty;

			ILevel         currentLevel      = levelDataProvider.currentLevel;
			Bark           bark              = barks.GetWinBark(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelProgress.ToIntIgnoringHardMode(), stars);
			// The character name comes from the key "character_" followed by the bark's character
			// id.
			view.SetCharacter(bark.characterId, localizationService.GetText("character_" + bark.characterId), currentLevel.characterSkin, "CompanionWinScreen_1");

			if (string.IsNullOrEmpty(titleKey))
			{
				titleKey = bark.text;
			}

			// The bubble shows the text of the win bark picked from world index, level number and
			// star count.
			view.bubbleText = titleKey;
		}


		protected override void OnShow()
		{
			base.OnShow();
			// Moves the music from the game stream to the world map stream when the screen
			// appears.
			audioService.Crossfade(MusicStreamId.Game, MusicStreamId.WorldMap);

			unlockTwitches.Dispatch();
		}

		private string GetLevelWinLocalizationKey(int globalIndex)
		{
			// Global index 7 gives "win_message_level007"; without that key the generic
			// "ui_victory_bubble" is used.
			string key = string.Format("win_message_level{0:d3}", globalIndex);
			return localizationService.HasKey(key) ? key : "ui_victory_bubble";
		}

		private void StartNextLevel()
		{
			IfAcceptingInput(() => {
					ShowInterstitialIfWanted(() =>{
							// The view is marked as animating out before the level change is
							// dispatched.
							_viewState = UIFlow.ViewState.AnimatingOut;
							audioService.Play(AudioId.NeutralButton);
							hideTwitcherNotification.Dispatch();
							// Next dispatches advanceToNextLevel with true; Quit dispatches the
							// same signal with false.
							advanceToNextLevel.Dispatch(_screenId, true);
						});
				});
		}

		private void Quit()
		{
			IfAcceptingInput(() => {
					// Unlike Next, Quit first starts the loading screen and only then runs the
					// interstitial and dispatch in its callback.
					loadingScreenService.StartLoading(() => 
					{	ShowInterstitialIfWanted(() =>{
									_viewState = UIFlow.ViewState.AnimatingOut;
									audioService.Play(AudioId.NeutralButton);
									hideTwitcherNotification.Dispatch();
									advanceToNextLevel.Dispatch(_screenId, false);
								});
					});
				});
		}

		private void Restart()
		{
			IfAcceptingInput(() =>{
					loadingScreenService.StartLoading(()=>{
							ShowInterstitialIfWanted(() =>{
									_viewState = UIFlow.ViewState.AnimatingOut;
									hideTwitcherNotification.Dispatch();
									// Retry plays no button sound, unlike Next and Quit.
									restartLevel.Dispatch(_screenId);
								});
						});
				});
		}
		private void OnCollections()
		{
			// Records the win screen as the place the collections screen was opened from.
			uiState.collections.referralCollections = UIState.Collections.Referral.Won;
			var showCollections_ = showCollections;// copy the signal because the mediator is destroyed when we go to another screen

			IfAcceptingInput(()=>{
					loadingScreenService.StartLoading(()=>
					{	_viewState = UIFlow.ViewState.AnimatingOut;
						hideTwitcherNotification.Dispatch();
						// The copied signal's Dispatch runs as the interstitial's completion
						// callback.
						ShowInterstitialIfWanted(showCollections_.Dispatch);
					});
				});
		}

		protected override void OnBackButtonPressed()
		{
			// The back button acts as Quit; Quit repeats the input check inside.
			IfAcceptingInput(Quit);
		}
	}
}
