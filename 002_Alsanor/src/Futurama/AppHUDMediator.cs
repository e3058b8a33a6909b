/*
 * Drives the world-map HUD, which shows currency, lives and a lives timer. It refreshes on
 * UpdateAppUISignal and on every slow-update interval while the view is Active or Background. The
 * timer shows the unlimited-lives time remaining, the next-life countdown, or a lives-full text.
 * The add-lives and add-currency buttons store context in uiState before dispatching screen
 * events. The bucks tutorial flag in uiState.appHud switches the overlay and reroutes the currency
 * button through the shop tutorial.
 */
using System;
using UnityEngine;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    using UI.UIFlow;

    public class AppHUDMediator : ManagedMediator<IAppHUDView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public ILives lives { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ITimeService timeService { get; set; }

        [Inject]
        public UpdateOffersSignal updateOffers { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        private const float UPDATE_INTERVAL = 0.2f;
        private float _timeElapse;

        protected override void WireUp()
        {
            updateAppUI.AddListener(RefreshView);
            slowUpdate.AddListener(OnUpdate);

            // Each handler is wrapped by ExecuteIfAcceptingInput; OnAddLives and OnAddCurrency
            // also check input again inside.
            view.onAddLives += ExecuteIfAcceptingInput(OnAddLives);
            view.onAddCurrency += ExecuteIfAcceptingInput(OnAddCurrency);
            view.onTutorial += ExecuteIfAcceptingInput(OnTutorial);
        }

        protected override void TearDown()
        {
            updateAppUI.RemoveListener(RefreshView);
            slowUpdate.RemoveListener(OnUpdate);
            // Assigning no-op lambdas drops every handler, wrapped ones included, and keeps the
            // view's Action properties non-null for its On methods.
            view.onAddLives = () => { };
            view.onAddCurrency = () => { };
            view.onTutorial = () => { };
        }

        protected override void OnShow()
        {
            base.OnShow();
            view.visibility = true;
            RefreshView();
        }

        public override void RefreshView()
        {
            if (uiState.appHud.tutorialMode)
            {
                view.ShowBucksTutorial();
            }
            else
            {
                view.HideBucksTutorial();
            }

            // Epoch seconds, compared with user.nextLifeAt; a nextLifeAt at or before now means no
            // countdown.
            int currentTime = Time.EpochTime();

            bool unlimitedLivesActive = user.IsUnlimitedLivesActive();
            view.unlimitedLivesActive = unlimitedLivesActive;

            view.shorterLivesRefillDurationEventActive = events.currentEventType == EventTypeId.ShorterLivesRefillDuration;

            // Unlimited lives take priority over the regular countdown.
            if (unlimitedLivesActive)
            {
                var remainingTimeSpan = TimeSpan.FromSeconds(user.GetUnlimitedLivesTimeRemaining());
                view.timeToRefill = FormatTimeSpan(remainingTimeSpan);
            }
            else if (user.lives < lives.maxLives && user.nextLifeAt > currentTime)
            {
                var timeToRefillSpan = TimeSpan.FromSeconds(user.nextLifeAt - Time.EpochTime());
                view.timeToRefill = FormatTimeSpan(timeToRefillSpan);
            }
            else
            {
                view.timeToRefill = localizationService.GetText("ui_lives_full");
            }

            view.tutorialText = localizationService.GetText("tutorial_bucks_01");

            view.currencyText = user.currency.ToString();
            view.lives = user.lives.ToString();
            view.Refresh();

            // The buttons show their active versions only in the Active state; during Background
            // refreshes they switch to the inactive versions.
            view.addLivesButtonEnabled = _viewState == UIFlow.ViewState.Active;
            view.addCurrencyButtonEnabled = _viewState == UIFlow.ViewState.Active;
        }

        private static string FormatTimeSpan(TimeSpan timeSpan)
        {
            // Under an hour the result is padded minutes and seconds, so 125 seconds becomes
            // 02:05; otherwise unpadded hours are added, so 3725 seconds becomes 1:02:05.
            return timeSpan.TotalHours < 1d ?
                $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}" :
                $"{timeSpan.Hours}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }

        private void OnUpdate(float deltaTime)
        {
            if (_viewState == UIFlow.ViewState.Active || _viewState == UIFlow.ViewState.Background)
            {
                _timeElapse += deltaTime;

                // Crossing the 0.2 second threshold triggers a full RefreshView, which updates the
                // timer and every other HUD value; the counter then restarts at zero.
                if (_timeElapse > UPDATE_INTERVAL)
                {
                    RefreshView();
                    _timeElapse = 0f;
                }
            }
        }

        private void OnAddLives()
        {
            IfAcceptingInput(() =>
            {
                if (uiState.appHud.tutorialMode)
                {
                    return; // Do not open the add lives popup while in tutorial!
                }

                var tMEV = managedViewEvent;
                // The managed-view signal is copied to a local for this callback, which the
                // add-lives popup runs after a purchase to return to the world map.
                uiState.addLives.callback = () => { tMEV.Dispatch("!ShowWorldMap"); };
                // The add-lives popup reports this referrer in its open tracking event.
                uiState.addLives.referrer = UIState.AddLives.Referrer.WorldMap;
                managedViewEvent.Dispatch(_screenId + "!AddLives");
            });
        }

        private void OnAddCurrency()
        {
            IfAcceptingInput(() =>
            {
                // In tutorial mode, OnTutorial first marks the shop as a tutorial, clears the HUD
                // tutorial flag and dispatches !ShowShop; the regular shop setup and the
                // screen-scoped !ShowShop dispatch still follow.
                if (uiState.appHud.tutorialMode)
                {
                    OnTutorial();
                }
                uiState.shop.Reset();
                uiState.worldMap.Reset();
                uiState.shop.context = UIState.Shop.Context.Map;
                uiState.shop.referral = UIState.Shop.Referral.Map;
                managedViewEvent.Dispatch(_screenId + "!ShowShop");
            });
        }

        private void OnTutorial()
        {
            uiState.shop.isTutorial = true;
            // Clearing the flag here means the next RefreshView hides the bucks overlay.
            uiState.appHud.tutorialMode = false;
            trackFunnel.Dispatch(971, "Buyer_tutorial_bucks_step_number");
            managedViewEvent.Dispatch("!ShowShop");
        }
    }
}
