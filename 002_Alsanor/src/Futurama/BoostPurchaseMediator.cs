/*
 * Drives the boost purchase popup for normal purchases and for the buyer tutorial. RefreshView
 * reads the boost type and the tutorial flag from the shared UI state, and SetBoostType fills the
 * view from that type's config. SetBoostType also runs whenever SetBoostPurchaseTypeSignal fires
 * while the mediator is wired. A purchase either grants free boosts in tutorial mode or dispatches
 * BuyBoostsSignal with a callback that routes by the boost's context. A one-shot onClose callback
 * in the UI state, when set, replaces that routing for both closing and buying.
 */
using System;
using UnityEngine;
using Alsanor.Signals;

namespace Alsanor.Futurama
{
    public class BoostPurchaseMediator : ManagedMediator<IBoostPurchaseView>
    {
        #region Context objects

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig {get;set;}

        #endregion
        #region Injected signals

        [Inject]
        public BuyBoostsSignal buyBoost { get; set;}

        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostsUI { get; set; }

        [Inject]
        public ShowBoostBubbleSignal showBoostBubble { get; set; }

        [Inject]
        public IPregameBoost pregameBoost { get; set; }

        [Inject]
        public SetBoostPurchaseTypeSignal setBoostPurchaseType {get;set;}

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public AdvanceTutorialSignal advanceTutorial { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        #endregion

        /// <summary>
        /// The type currently shown. SetBoostType sets it, and the close and purchase handlers use
        /// it to look up the config.
        /// </summary>
        private BoostType _type;
        /// <summary>
        /// Set by a tutorial RefreshView and cleared by the free grant or by TearDown. While it is
        /// set, closing is ignored and only the first package can be bought.
        /// </summary>
        private bool _tutorialMode;

        #region Mediation methods

        protected override void WireUp() 
        {
            view.onClose += OnClose;
            view.onPurchase += OnPurchase;
            setBoostPurchaseType.AddListener(SetBoostType);
        }

        protected override void TearDown() 
        {
            view.onClose -= OnClose;
            view.onPurchase -= OnPurchase;
            setBoostPurchaseType.RemoveListener(SetBoostType);
            // Hides the overlays and resets the flag, so the next showing leaves tutorial mode
            // unless the UI state asks for it again.
            view.HideTutorial();
            _tutorialMode = false;
        }

        public override void RefreshView()
        {
            // Fallback for a screen opened without a type: it logs a warning and shows super drone
            // delivery with an empty package.
            if(uiState.boostPurchase.boostType == BoostType.None)
            {
                Log.Warning ("BOOST PURCHASE MEDIATOR : BOOST TYPE NOT SET");
                uiState.boostPurchase.boostType = BoostType.SuperDroneDelivery;
                uiState.boostPurchase.package = new BoostConfig.Package ();
            }

            // The flag must be set before SetBoostType, because SetPackages receives it to decide
            // which package gets the tutorial overlay.
            if (uiState.boostPurchase.isTutorial) {
                view.ShowTutorial ();
                _tutorialMode = true;
            } else {
                view.HideTutorial ();
            }

            SetBoostType (uiState.boostPurchase.boostType);

			audioService.Play(AudioId.PopupAppearing);
        }

        #endregion

        #region Methods

        void SetBoostType (BoostType type)
        {
            _type = type;
            BoostConfig config = boostsConfig.GetConfig(type);

            view.captionText = localizationService.GetText ("boosts_description_" + type);
            view.titleText = localizationService.GetText ("boosts_buy_title_" + type);
            string buyText = localizationService.GetText ("ui_boost_buy");
            view.SetPackages (config.packages, buyText, type, _tutorialMode);
            view.freeText = localizationService.GetText ("ui_buyer_tutorial_free");
           
            // Pregame and in-game boosts use different tutorial texts, and both insert the
            // localized plural name of the boost.
            if(config.context == BoostContext.Pregame)
                view.tutorialText = localizationService.GetText ("tutorial_pregame_boosters_purchase_02", localizationService.GetText(config.GetPluralLocaleString (type)));
            else
                view.tutorialText = localizationService.GetText ("tutorial_ingame_boosters_purchase_02", localizationService.GetText(config.GetPluralLocaleString (type)));
            view.type = type;
        }


        #endregion

        #region Event Handlers Purchase and Cancel

        private void OnClose()
        {
            if (_tutorialMode) {
                return;
            }

            var resumeGame = this.resumeGame;
            if(IsAcceptingInput())
            {
                // A caller-supplied close callback takes precedence and is cleared after one use,
                // so a later close falls back to the default routing.
                if (uiState.boostPurchase.onClose != null)
                {
                    uiState.boostPurchase.onClose ();
                    uiState.boostPurchase.onClose = null;
                    return;
                }
                // Pregame-context boosts go back to the game and resume it 0.2 seconds later.
                // Other contexts go back to the start screen.
                if(boostsConfig.GetConfig(_type).context == BoostContext.Pregame)
                {
                    delayedExecution.Dispatch (0.2f, resumeGame.Dispatch);
                    managedViewEvent.Dispatch("!BackToGame");
                } else {
                    managedViewEvent.Dispatch("!BackToStart");
                }                
            }
                    
            // Ignore close action in tutorial mode. User has to accept tutorial text
        }

        private void OnPurchase(int index)
        {
            if (!IsAcceptingInput ()) {
                return;
            }

            if (_tutorialMode) {
                // Only the first package is allowed during the tutorial, matching the buttons the
                // view disables on the other packages.
                if (index != 0) {
                    return;
                }

                BoostData data = user.GetBoostData (_type);
                BoostConfig config = boostsConfig.GetConfig (_type);
                if (config.context == BoostContext.Pregame) {
                    // The free amount comes from the buyer tutorial settings and is chosen by the
                    // boost's context.
                    data.amount += settings.buyerTutorials.numberOfFreePreBoosts;
                } else {
                    data.amount += settings.buyerTutorials.numberOfFreeInGameBoosts;

                }
                user.progressMarkers.AddToNormal (ProgressMarkerHelper.GetMarkerForBoostGifted (_type));
                saveUser.Dispatch (true);

                // Cleared before advancing the tutorial, so any later input on this screen behaves
                // as a normal purchase.
                _tutorialMode = false;

                uiState.boostInfo.boostType = _type;

                advanceTutorial.Dispatch ();

                // The funnel step is level progress times 100 minus 29; for example, progress 3
                // gives step 271.
                trackFunnel.Dispatch ((levelDataProvider.currentLevelProgress.ToInt() * 100) - 29, $"Buyer_tutorial_{_type}_step_number");
                managedViewEvent.Dispatch ("!PreGameBoostsTutorialSuccess");
            } else {

                // Injected members and the current type are copied into locals that the purchase
                // callback captures. A later SetBoostType call therefore cannot change the type
                // the callback reports.
                var showBoostBubble = this.showBoostBubble;
                var updateBoostsUI = this.updateBoostsUI;
                var managedViewEvent = this.managedViewEvent;
                var delayedExecution = this.delayedExecution;
                var audioService = this.audioService;
                var purchasedType = _type;
                var purchasedContext = boostsConfig.GetConfig(_type).context;
                var package = boostsConfig.GetConfig(_type).packages[index];
                // The callback goes to BuyBoostsSignal together with the type and the package.
                // Routing back happens only when the signal invokes the callback.
                buyBoost.Dispatch(true, delegate () {
					audioService.Play(AudioId.SpendCurrency);
                    if (uiState.boostPurchase.onClose != null)
                    {
                        uiState.boostPurchase.onClose ();
                        uiState.boostPurchase.onClose = null;
                        return;
                    }
                    // Pregame purchases refresh the boosts UI and show the bubble 0.2 seconds
                    // later. Other contexts add the type to the activated boosts, without
                    // duplicates, before returning to the start screen.
                    if(purchasedContext == BoostContext.Pregame)
                    {
                        updateBoostsUI.Dispatch(purchasedType);
                        delayedExecution.Dispatch(0.2f, delegate () {
                            showBoostBubble.Dispatch(true, purchasedType);
                        });
                        managedViewEvent.Dispatch("!BackToGame");

                    }
                    else
                    {
                        if(!pregameBoost.activatedBoosts.Contains(purchasedType))
                            pregameBoost.activatedBoosts.Add(purchasedType);
                        managedViewEvent.Dispatch("!BackToStart");
                    }
                }, _type, package);
            }
        }
            

        #endregion

    }
}
