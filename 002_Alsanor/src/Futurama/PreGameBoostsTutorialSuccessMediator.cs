/*
 * Fills the success screen shown after a boost purchase tutorial and handles its closing. WireUp
 * subscribes to the view's close event and then builds the screen from uiState.boostInfo. It picks
 * pregame or ingame texts by the boost config's context and shows the first package's price.
 * Closing clears the tutorial flags in uiState and advances the tutorial. It then either returns
 * to the game and shows the boost bubble, or activates the boost, tracks a funnel step and returns
 * to the start screen.
 */
using System;
using System.Linq;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama{
    public class PreGameBoostsTutorialSuccessMediator : ManagedMediator<IPreGameBoostsTutorialSuccessView> {
        
        /// <summary>
        /// Boost type cached by RefreshView; OnClose reads uiState again rather than this field.
        /// </summary>
        private BoostType _boostType;

        [Inject]
        public IUIState uiState { get; set; } 

        [Inject] 
        public ISettings settingsConfig {get;set;}

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public AdvanceTutorialSignal advanceTutorial { get; set; }

        [Inject]
        public ShowBoostBubbleSignal showBoostBubble { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IPregameBoost pregameBoost { get; set; }

        protected override void WireUp() {
            view.onClose += OnClose;     
            RefreshView();
        }                                                   

        public override void RefreshView() {
            view.SetLayout(uiState.boostInfo.boostType);

            _boostType = uiState.boostInfo.boostType;
            var boostConfig = boostsConfig.GetConfig(_boostType);

            // Any context other than Pregame, including Ingame, takes the ingame texts; both
            // branches pass the free boost count and the boost's localized plural name as format
            // arguments.
            if(boostConfig.context == BoostContext.Pregame) {
                view.titleText = localizationService.GetText("ui_pregame_boosters_purchase_tutorial_successful_title");               
                view.infoText = localizationService.GetText("ui_pregame_boosters_purchase_tutorial_successful_info", settingsConfig.buyerTutorials.numberOfFreePreBoosts, localizationService.GetText(boostConfig.GetPluralLocaleString(_boostType)));
                view.rememberText = localizationService.GetText("ui_pregame_boosters_purchase_tutorial_successful_remember", localizationService.GetText(boostConfig.GetPluralLocaleString(_boostType)));
                view.continueText = localizationService.GetText("ui_pregame_boosters_purchase_tutorial_successful_continue");               
                
            }else {
                view.titleText = localizationService.GetText("ui_ingame_boosters_purchase_tutorial_successful_title");
                view.infoText = localizationService.GetText("ui_ingame_boosters_purchase_tutorial_successful_info", settingsConfig.buyerTutorials.numberOfFreePreBoosts, localizationService.GetText(boostConfig.GetPluralLocaleString(_boostType)));
                view.rememberText = localizationService.GetText("ui_ingame_boosters_purchase_tutorial_successful_remember", localizationService.GetText(boostConfig.GetPluralLocaleString(_boostType)));
                view.continueText = localizationService.GetText("ui_ingame_boosters_purchase_tutorial_successful_continue"); 
            }

            // Only the first package's price is shown; with a null or empty package list a warning
            // is logged and the bucks label keeps whatever text it had.
            if (boostConfig.packages != null && boostConfig.packages.Count() > 0) {
                view.bucksText = boostConfig.packages[0].price.ToString();
            }
            else {
                Log.Warning("UNABLE TO LOAD BOOSTER PRICE FOR TUTORIAL WINDOW: " + uiState.boostInfo.boostType, string.Empty);
            }
            
        }

        /// <summary>
        /// Unsubscribing here pairs with the subscription in WireUp, so wiring the view again
        /// doesn't make OnClose run twice.
        /// </summary>
        protected override void TearDown() {
            view.onClose -= OnClose; 
        }

        public void OnClose() {
            var boostConfig = boostsConfig.GetConfig(uiState.boostInfo.boostType);

            // Both tutorial flags are cleared before any signal is dispatched.
            uiState.boostPurchase.isTutorial = false;
            uiState.boostInfo.boostTutorial = false;
            advanceTutorial.Dispatch();

            if(boostConfig.context == BoostContext.Ingame){
                managedViewEvent.Dispatch("!BackToGame");
                showBoostBubble.Dispatch(true, uiState.boostInfo.boostType);
            }else { 
                // The check keeps the activated list free of duplicates if the same boost is
                // closed here more than once.
                if(!pregameBoost.activatedBoosts.Contains(uiState.boostInfo.boostType))
				{
					pregameBoost.activatedBoosts.Add(uiState.boostInfo.boostType);
				}
                // The funnel step is the level progress times 100 minus 25; for example, 275 when
                // ToInt() gives 3.
                trackFunnel.Dispatch(levelDataProvider.currentLevelProgress.ToInt() * 100 - 25, $"Buyer_tutorial_{uiState.boostInfo.boostType}_end");
                managedViewEvent.Dispatch("!BackToStart");
            }
        }
    }
}
