/*
 * Drives the defeat screen shown after a lost or quit level. RefreshView fills the view's texts,
 * objective progress, character bark, collectibles and music from the level data, last-round
 * statistics, user and UI state. OnShow plays the loss sound and, once the loading screen
 * finishes, reveals the collectibles panel. The retry, quit and collections buttons each start the
 * loading screen, run the interstitial step and then dispatch their signal. WireUp and TearDown
 * add and remove the same view and signal handlers, so both lists must be changed together.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor;
using Alsanor.Localizations;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class LostMediator : InterstitialEnabledManagedMediator<ILostView>
    {
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public RestartLevelSignal restartLevel { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public IBarks barks { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ICollections collectionsConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ShowCollectionsSignal showCollections { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }

        /// <summary>
        /// True only until the first RefreshView after registering, so the collectibles panel locks
        /// its buttons on that first refresh alone.
        /// </summary>
        private bool _animate;

        public override void OnRegister()
        {
            base.OnRegister();
            _animate = true;
        }

        protected override void WireUp()
        {
            view.onRetry += Restart;
            view.onQuit += Quit;
            view.onCollections += OnCollections;
            updateAppUI.AddListener(RefreshView);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Plays at once; the collectibles wait for the loading screen to finish.
            audioService.Play(AudioId.LevelLost);
            loadingScreenService.FinishLoading(() => {
                if (IsCollectiblesActive()) {
                    // Boss levels reveal the collectibles with no delay; other levels wait 2.
                    view.ShowCollectibles(uiState.collections.animateProgress, levelDataProvider.currentLevel.hasBoss ? 0f : 2f);
                    // Cleared after use so later shows of this screen do not replay the progress
                    // animation.
                    uiState.collections.animateProgress = false;
                }
            });
        }

        protected override void TearDown()
        {
            view.onRetry -= Restart;
            view.onQuit -= Quit;
            view.onCollections -= OnCollections;
            updateAppUI.RemoveListener(RefreshView);
        }

        protected override void OnBackButtonPressed()
        {
            // Quit applies its own IfAcceptingInput check as well.
            IfAcceptingInput(Quit);
        }

        private void OnRefreshGameUI(IList<ObjectiveProgress> progress)
        {
            foreach (ObjectiveProgress objectiveProgress in progress)
            {
                // Shows progress as collected over target: 3 of 5 collected gives "3/5".
                objectiveProgress.displayText = string.Format("{0}/{1}", objectiveProgress.collected, objectiveProgress.target);
            }

            view.InitIcons(progress);
        }

        public override void RefreshView()
        {
            int levelProgress = levelDataProvider.currentLevelProgress.ToIntIgnoringHardMode();
            view.SetWorld(levelDataProvider.currentWorldId);
            // Objectives are hidden when the player quit and shown for every other loss reason.
            view.SetObjectivesActive(uiState.lost.lossReason != LossReasonId.Quit);
            view.titleText = localizationService.GetText("ui_defeat_title", levelProgress);
            // The quit bubble key is used only when the loss reason is Quit.
            view.bodyText = localizationService.GetText(uiState.lost.lossReason != LossReasonId.Quit ? string.Empty : "ui_defeat_bubble_quit");
            view.buttonText = localizationService.GetText("button_retry");
            view.faceBookDescriptionText = localizationService.GetText("ui_start_facebook_login_description");
            view.hardModeTitleText = localizationService.GetText("ui_defeat_title", levelProgress);
            // The subtitle gets the hard-mode value from the level progress, while the titles use
            // the progress number with hard mode ignored.
            view.hardModeSubtitleText = localizationService.GetText("ui_defeat_hardmode", levelDataProvider.currentLevelProgress.hardMode);
            view.showHardModeTitle = user.hardModeActive;

            OnRefreshGameUI(lastRoundStatistics.objectivesProgress);
            view.SetFacebookButtonActive(facebookService.state == FacebookState.LoggedOut);
            
            Bark bark;
            bool showCollections = IsCollectiblesActive();
            if (uiState.lost.lossReason == LossReasonId.Quit) {
                bark = barks.GetCancelBark(levelDataProvider.currentWorldIndex, levelProgress);
                // IsCollectiblesActive is already false for a quit, so this also keeps the panel
                // hidden on that path.
                showCollections = false;
            } else {
                // "Almost" when the completed share reaches the threshold: 0.8 completed against a
                // 0.75 setting counts as almost.
                bool almost = lastRoundStatistics.objectivesCompletedFraction >= settings.completionPercentageAlmost;
                bark = barks.GetLoseBark(levelDataProvider.currentWorldIndex, levelProgress, almost);
            }

            // Arguments are active, lock buttons only on the first refresh, and visible at once
            // unless the progress is about to animate.
            view.SetCollectiblesActive(showCollections, showCollections && _animate, showCollections && !uiState.collections.animateProgress);
            if (showCollections) {
                SetUpCollectibles();
            }

            //Character
            var currentLevel = levelDataProvider.currentLevel;
            // The level's skin applies only when the bark's character matches the level's
            // character; the enum value is lower-cased before comparing, so "Hero" matches "hero".
            string skin = currentLevel.characterId.ToString().ToLowerInvariant() == bark.characterId ? currentLevel.characterSkin : string.Empty;
            view.SetCharacter(bark.characterId, localizationService.GetText("character_" + bark.characterId), skin, "CompanionLoseScreen_1");

            //Texts
            view.bubbleText = bark.text;

            //Music
            audioService.Crossfade(MusicStreamId.Game, MusicStreamId.WorldMap, AudioId.Default);

            // Later refreshes (for example from updateAppUI) no longer lock the collectibles
            // buttons.
            _animate = false;
        }

        private void SetUpCollectibles() {
            // Index of the unlock entry whose round count equals the rounds played this period;
            // thresholds 3, 6 and 10 with 6 rounds played give 1.
            var indexCardUnlocked = collectionsConfig.cardsUnlockInfo.IndexOf(collectionsConfig.cardsUnlockInfo.Find(o => o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod));
            view.SetupCollectibles(new CollectiblesProgressView.ViewData {
                    cardsUnlockInfo = collectionsConfig.cardsUnlockInfo,
                    roundsPlayed = user.collectionsData.roundsPlayedInPeriod,
                    numCardsToClaim = user.collectionsData.cardsToClaim.Count,
                    cardUnlockedIndex = indexCardUnlocked,
                    resetTime = user.collectionsData.periodStart.AddHours(collectionsConfig.periodHours),
                    resetText = localizationService.GetText("ui_collections_reset"),
                    animate = uiState.collections.animateProgress,
                    doubleCardsEventActive = events.currentEventType == EventTypeId.DoubleCards,
                },
                audioService);
        }

        private void Quit()
        {
            IfAcceptingInput(() =>
            {
                audioService.Play(AudioId.NeutralButton);
                // Copied to a local so the deferred callbacks dispatch on the signal instance
                // present when Quit ran.
                ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
                loadingScreenService.StartLoading(delegate (){
                    System.Action finishAction = () => {
                        // The quit event is the screen id with "!Quit" appended.
                        managedViewEvent_.Dispatch(_screenId + "!Quit");
                    };
                    ShowInterstitialIfWanted(finishAction, false);
                });
            });
        }

        private void Restart()
        {
            IfAcceptingInput(() =>
            {
                // Unlike Quit, no button sound plays before loading starts.
                loadingScreenService.StartLoading(() => {
                    System.Action finishAction = () => {
                        restartLevel.Dispatch(_screenId);
                    };
                    ShowInterstitialIfWanted(finishAction, false);
                });
            });
        }

        private void OnCollections()
        {
            // Set before the input check, so it is recorded even if the tap is then ignored.
            uiState.collections.referralCollections = UIState.Collections.Referral.Lost;
            ShowCollectionsSignal showCollections_ = showCollections;
            IfAcceptingInput(delegate (){
                loadingScreenService.StartLoading(() => {
                    ShowInterstitialIfWanted(showCollections_.Dispatch, false);
                });
            });
        }

        /// <summary>
        /// True only on collection levels and only when the loss was not a quit.
        /// </summary>
        private bool IsCollectiblesActive() => collectionsConfig.IsCollectionLevel(levelDataProvider.currentLevelProgress) && uiState.lost.lossReason != LossReasonId.Quit;
    }
}
