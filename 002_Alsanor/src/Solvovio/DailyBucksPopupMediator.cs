/*
 * Drives the daily bucks popup by filling the view's texts from the shop's daily bucks config and
 * reacting to its buy and close events. When settings.disablePayments is set, buying grants the
 * plan directly by resetting the user's daily bucks record and opening the claim screen. Otherwise
 * it starts a store purchase and sets a flag so the flow continues on close. Closing either opens
 * a pending claim screen or advances to the next level.
 */
using System;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// Mediator for the daily bucks popup view.
    /// </summary>
    public class DailyBucksPopupMediator : ManagedMediator<IDailyBucksPopupView>
    {
        public const string SHOW_ONCE_MARKER = "dbpopup";

        [Inject]
        public IPaymentService paymentService { get; set; }
        [Inject]
        public IPricing pricing { get; set; }
        [Inject]
        public TrackPaymentFunnelSignal trackPaymentFunnel { get; set; }
        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }
        [Inject]
        public IUIState uiState { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }
        [Inject]
        public IShop shop { get; set; }
        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public IUser user { get; set; }

        /// <summary>
        /// Handlers added here are removed in TearDown; the two must stay paired so handlers do not
        /// pile up when the view is shown again.
        /// </summary>
        protected override void WireUp()
        {
            view.onBuy += OnBuy;
            view.onClose += OnClose;
        }

        protected override void TearDown()
        {
            view.onBuy -= OnBuy;
            view.onClose -= OnClose;
        }

        protected override void OnShow()
        {
            // The loading screen is finished before the base show runs, so the popup is not left
            // behind it.
            loadingScreenService.FinishLoading();
            base.OnShow();
        }

        public override void RefreshView()
        {

            if (settings.disablePayments)
            {
                view.titleText = localizationService.GetText("ui_free_bucks_info_title");
                view.description1Text = localizationService.GetText("ui_free_bucks_info_description1");
                view.description2Text = localizationService.GetText("ui_free_bucks_info_description2", shop.dailyBucksConfig.amount);
                view.description3Text = localizationService.GetText("ui_free_bucks_info_description3");
                view.badgeText = localizationService.GetText("ui_free_bucks_info_description_upto");
                view.priceText = localizationService.GetText("ui_free_bucks_button");
                view.SetFreeItemsVisible(false);
            }
            else
            {
                view.titleText = localizationService.GetText("ui_daily_bucks_info_title");
                view.description1Text = localizationService.GetText("ui_daily_bucks_info_description1", shop.dailyBucksConfig.duration);
                view.description2Text = localizationService.GetText("ui_daily_bucks_info_description2", shop.dailyBucksConfig.amount);
                view.description3Text = localizationService.GetText("ui_daily_bucks_info_description3");
                // The badge shows the plan's total, duration times amount; for example, 7 days at
                // 100 bucks gives 700.
                view.badgeText = localizationService.GetText("ui_daily_bucks_info_description_upto", shop.dailyBucksConfig.duration * shop.dailyBucksConfig.amount);
                // Only the paid branch asks the payment service for a price string, keyed by the
                // bundle's product id.
                view.priceText = paymentService.GetPrice(shop.dailyBucksBundle.productId);
                view.SetFreeItemsVisible(true);
            }
        }

        private void OnBuy()
        {
            // Taps are handled only while IsAcceptingInput returns true.
            if (IsAcceptingInput())
            {
                var shopBundle = shop.dailyBucksBundle;
                TrackPaymentFunnel("product_clicked", shopBundle.productId);

                if (settings.disablePayments)
                    ShowClaimScreen();
                else
                {
                    // The flag is set before the PaymentStarted event and the Buy call, so it is
                    // already in place when the purchase flow begins.
                    uiState.dailyBucks.shouldContinueOnClose = true;
                    managedViewEvent.Dispatch("!PaymentStarted");
                    paymentService.Buy(shopBundle);
                }
            }
        }

        private void OnClose()
        {
            if (IsAcceptingInput())
            {
                trackingService.TrackEvent("Offer", new Dictionary<string, Object>() {
                    { "st1", "Close" },
					{ "st2","hc_subscription"}
                });

                if (uiState.dailyBucks.shouldShowClaimOnClose)
                {
                    // Clearing the flag first means a later close advances to the next level
                    // instead of reopening the claim screen.
                    uiState.dailyBucks.shouldShowClaimOnClose = false;
                    ShowClaimScreen();
                }
                else
                    advanceToNextLevel.Dispatch(_screenId, true);
            }
        }

        private void ShowClaimScreen()
        {
            // Starts a fresh plan at today's date with the time dropped. lastClaim is set to
            // DateTime.MinValue, and claimedDays gets one false entry per day of the plan; for
            // example, a duration of 7 gives seven unclaimed days.
            user.dailyBucks.subscriptionStart = Alsanor.ThreadSafe.Time.Now().Date;
            user.dailyBucks.duration = shop.dailyBucksConfig.duration;
            user.dailyBucks.bucksAmount = shop.dailyBucksConfig.amount;
            user.dailyBucks.lastClaim = DateTime.MinValue;
            user.dailyBucks.claimedDays = new bool[user.dailyBucks.duration];
            managedViewEvent.Dispatch("!ShowDailyBucksClaim");
        }

        /// <summary>
        /// productSelected defaults to null and is sent as the step data.
        /// </summary>
        private void TrackPaymentFunnel(string step, string productSelected = null)
        {
            trackPaymentFunnel.Dispatch(new TrackingCall.PaymentFunnelData()
            {
                step = step,
                stepData = productSelected,
            });
        }
    }
}
