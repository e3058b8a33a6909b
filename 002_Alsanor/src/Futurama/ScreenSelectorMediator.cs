/*
 * Drives a screen-selection view: it lists the event ids of every transition in uiFlow, and on a
 * pick it fills uiState for that screen, then dispatches the event with a "!" prefix. WireUp
 * subscribes the four view events, then Init builds the list, picks the first offer and finishes
 * loading, and RefreshView pushes the list. Choosing a level changes the current world and level,
 * which SetUIState later reads to find the boost for the boost screens. Language picks go straight
 * to the localization service.
 */
using System;
using System.Collections.Generic;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
    public class ScreenSelectorMediator : ManagedMediator<IScreenSelectorView>
    {
        /// <summary>
        /// The list the view shows; handlers replace it with a new list instead of editing it in
        /// place.
        /// </summary>
        private List<string> _eventIds = new List<string>();

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public IBarks barks { get; set; }

        [Inject]
        public IOffers offers { get; set; }

        [Inject]
        public IShop shop { get; set; }

        protected override void WireUp()
        {
            view.onScreenSelected += OnScreenSelected;
            view.onLanguageSelected += OnLanguageSelected;
            view.onLevelSelected += OnLevelSelected;
            view.onShowLevelSelection += OnShowLevelSelection;

            // Init runs before RefreshView so the first refresh already has the transition ids.
            Init();
            RefreshView();
        }

        protected override void TearDown()
        {
            // Removes the same four handlers WireUp added, so a torn-down mediator gets no more
            // view events.
            view.onScreenSelected -= OnScreenSelected;
            view.onLanguageSelected -= OnLanguageSelected;
            view.onLevelSelected -= OnLevelSelected;
            view.onShowLevelSelection -= OnShowLevelSelection;
        }

        public override void RefreshView()
        {
            view.UpdateScreenList(_eventIds);
        }

        protected override void OnShow()
        {
            base.OnShow();
            RefreshView();
        }

        private void Init()
        {
            // One entry per transition, in transition order; duplicate event ids are kept.
            _eventIds = new List<string>();

            foreach (var transition in uiFlow.transitions)
            {
                _eventIds.Add(transition.eventId);
            }

            if (offers != null && offers.offers != null && offers.offers.Count > 0)
            {
                offers.currentOffer = offers.offers[0];
                // Uses the first group of the first offer; shopBundles is read by that group's
                // bundleId.
                offers.currentBundle = shop.shopBundles[offers.currentOffer.groups[0].bundleId];
            }

            view.UpdateLanguageList(new List<string>(LocalizationConstant.SUPPORTED_LANGUAGES));
            loadingScreenService.FinishLoading();
        }

        private void OnShowLevelSelection()
        {
            // Keys are Progress values, so two boosts whose Progress keys compare equal make Add
            // throw.
            var boostLevels = new Dictionary<Progress, string>();

            foreach (var boost in boostsConfig.boosts.Values)
            {
                var progress = new Progress(boost.introductionLevel);
                // A boost whose Progress has world 2 and level 5 gets the label "Boost <type>
                // (2,5)".
                var boostLevelText = string.Format("Boost {0} ({1},{2})", boost.type, progress.world, progress.level);

                boostLevels.Add(progress, boostLevelText);
            }

            view.ShowLevelButtonList(boostLevels);
        }

        private void OnScreenSelected(string screenId)
        {
            // The language picker shows only on the top-level selector screen.
            view.ShowLanguageSelection(screenId == "ShowScreenSelector");

            if (screenId == "ShowScreenSelector")
            {
                _eventIds = new List<string>();

                foreach (var transition in uiFlow.transitions)
                {
                    _eventIds.Add(transition.eventId);
                }
            }
            else
            {
                // Any other screen leaves a single entry that leads back to the selector.
                _eventIds = new List<string> { "ShowScreenSelector" };
            }

            RefreshView();
            // UI state is filled before the event is dispatched, so the target screen finds it
            // already set.
            SetUIState(screenId);
            managedViewEvent.Dispatch("!" + screenId);
        }

        private void OnLanguageSelected(string language)
        {
            localizationService.SetLanguage(language, true);
        }

        private void OnLevelSelected(Progress pair)
        {
            levelDataProvider.SetCurrentWorld(pair.world);
            levelDataProvider.SetCurrentLevel(pair.level);
            // Init runs again after the level changes, rebuilding the list and resetting the
            // current offer and bundle.
            Init();
            RefreshView();
        }

        private void SetUIState(string screenId)
        {
            // Looked up for every screen id, but only the two boost cases use it; BoostPurchase
            // reads packages[0], so that boost needs at least one package.
            var boostConfig = boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

            switch (screenId)
            {
                case "BoostGift":
                    uiState.boostGift.boostConfig = boostConfig;
                    break;
                case "BoostPurchase":
                    uiState.boostPurchase.boostType = boostConfig.type;
                    uiState.boostPurchase.package = boostConfig.packages[0];
                    break;
                case "Won":
                    break;
                case "Lost":
                    uiState.lost.lossReason = LossReasonId.OutOfMoves;
                    break;
                case "Cancel":
                    uiState.lost.lossReason = LossReasonId.Quit;
                    break;
                case "IdentityConflict":
                    uiState.identityConflict.identityConflict = new IdentityConflict(new IdentityConflictWithContinuation(ConflictType.OldIdStateVsNewIdState, null, Maybe.Just(new Passport{UserName = "John Doe"}), new Passport{UserName = "Jane Doe"}, Maybe.Just(string.Empty)), 
                                                                                     result => Alsanor.Lambda.Data.Unit.Default);
                    break;
                default:
                    break;
            }
        }
    }
}
