/*
 * Drives the daily bucks claim screen from the user's subscription data. RefreshView turns the day
 * index, the claimed-day flags and the last claim date into one state per cell. A slow-update
 * signal refreshes a countdown to the next local midnight. Claiming marks today, adds the amount
 * to currency and saves. Closing runs a one-shot callback from UI state or dispatches a close
 * event, and may then chain into the starter pack offer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    public class DailyBucksClaimMediator : ManagedMediator<IDailyBucksClaimView>
    {
        /// <summary>
        /// Hours, minutes and seconds padded to two digits: 5, 3 and 9 give "05:03:09".
        /// </summary>
        private const string TIME_FORMAT_STRING = "{0:00}:{1:00}:{2:00}";

        [Inject] public IPricing pricing { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public SaveUserSignal saveUser { get; set; }
        [Inject] public SlowUpdateSignal slowUpdate { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
        [Inject] public ISettings settings { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onClaim += OnClaim;
            slowUpdate.AddListener(OnSlowUpdate);

            // Sent on every WireUp, so each wiring of the mediator tracks one open event.
            trackingService.TrackEvent("hc_subscription", new Dictionary<string, object>
            {
                { "st1", "Open" }
            });
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onClaim -= OnClaim;
            slowUpdate.RemoveListener(OnSlowUpdate);
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_daily_bucks_claim_title");
            view.claimButtonText = localizationService.GetText("ui_daily_bucks_claim_button");

            List<DailyBuckCellView.State> cellStates = new List<DailyBuckCellView.State>(user.dailyBucks.duration);

            int todayIndex = GetIndexOfToday();

            // Today is claimable only if its flag is unset and the last claim date is before
            // today's date, so a second claim on the same calendar date is refused.
            bool canClaimToday = false;
            if (todayIndex >= 0 && todayIndex < user.dailyBucks.claimedDays.Length)
            {
                canClaimToday = !user.dailyBucks.claimedDays[todayIndex] && Time.Now().Date > user.dailyBucks.lastClaim;
            }

            for (int i = 0; i < user.dailyBucks.duration; i++)
            {
                DailyBuckCellView.State newState = DailyBuckCellView.State.Future;

                // Earlier days show Claimed or Missed by their flag, today shows ReadyToClaim or
                // Claimed, and later days stay Future; with duration 7, todayIndex 2, flags
                // true,false,… and today claimable, the result is Claimed, Missed, ReadyToClaim,
                // then four Future.
                if (i < todayIndex)
                {
                    newState = user.dailyBucks.claimedDays[i] ? DailyBuckCellView.State.Claimed : DailyBuckCellView.State.Missed;
                }
                else if (i == todayIndex)
                {
                    newState = canClaimToday ? DailyBuckCellView.State.ReadyToClaim : DailyBuckCellView.State.Claimed;
                }

                cellStates.Add(newState);
            }

            view.Setup(cellStates, user.dailyBucks.bucksAmount.ToString());
            view.SetButtonState(canClaimToday);
            RefreshInfoText();
        }

        private void OnSlowUpdate(float deltaTime)
        {
            RefreshInfoText();
        }

        private void RefreshInfoText()
        {
            DateTime now = Time.Now();

            // Time left until the next midnight: at 21:15:30 this is 2:44:30, shown as "02:44:30";
            // TotalHours is truncated to whole hours.
            TimeSpan difference = now.Date.AddDays(1) - Time.Now();

            string formatedTimeString = string.Format(TIME_FORMAT_STRING, (int)difference.TotalHours, difference.Minutes, difference.Seconds);
            view.infoText = localizationService.GetText("ui_daily_bucks_claim_info_next", formatedTimeString);
        }

        private void OnClose()
        {
            if (IsAcceptingInput())
            {
                trackingService.TrackEvent("Offer", new Dictionary<string, object>
                {
                    { "st1", "Close" },
                    { "st2", "hc_subscription" }
                });

                // The callback is cleared after one use, so a later close falls back to the
                // "!Close" event.
                if (uiState.dailyBucks.onClose != null)
                {
                    uiState.dailyBucks.onClose();
                    uiState.dailyBucks.onClose = null;
                }
                else
                {
                    managedViewEvent.Dispatch("!Close");
                }

                uiState.shop.context = UIState.Shop.Context.Default;

                // The offer appears only if the pack is not bought, the flag is set and payments
                // are enabled. The world map is shown when the purchase flow ends, whatever the
                // success value. The flag is then reset, so each request shows the offer at most
                // once.
                if (!user.hasBoughtStarterPack && uiState.dailyBucks.shouldShowStarterPackOnClose && !settings.disablePayments)
                {
                    ManagedViewEventSignal viewEvent = managedViewEvent;
                    uiState.shop.onPurchaseFinished = success => viewEvent.Dispatch("!ShowWorldMap");
                    managedViewEvent.Dispatch("!ShowStarterPack");
                }

                uiState.dailyBucks.shouldShowStarterPackOnClose = false;
            }
        }

        private void OnClaim()
        {
            if (IsAcceptingInput())
            {
                int todayIndex = GetIndexOfToday();

                // double-check the user can claim today
                if (todayIndex < user.dailyBucks.claimedDays.Length && !user.dailyBucks.claimedDays[todayIndex])
                {
                    // Compared to today's date and stored as a date below, so claims are limited
                    // to one per calendar day.
                    if (Time.Now().Date > user.dailyBucks.lastClaim)
                    {
                        user.dailyBucks.claimedDays[todayIndex] = true;
                        user.dailyBucks.lastClaim = Time.Now().Date;
                        user.currency += user.dailyBucks.bucksAmount;

                        // Tracking
                        trackingService.TrackEvent("hc_subscription", new Dictionary<string, object>
                        {
                            { "st1", "Claim" }
                        });

                        saveUser.Dispatch(true);
                    }
                }

                // Runs whether or not the claim went through, so the cells and button always
                // reflect the current data.
                RefreshView();
            }
        }

        private int GetIndexOfToday()
        {
            // Whole days since the subscription started, floored and clamped at zero: a start 2.7
            // days ago gives 2, and a future start gives 0.
            return Mathf.Max(0, Mathf.FloorToInt((float)(Time.Now() - user.dailyBucks.subscriptionStart).TotalDays));
        }
    }
}
