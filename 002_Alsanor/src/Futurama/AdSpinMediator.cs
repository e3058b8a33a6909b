/*
 * Drives a prize-wheel window that holds two wheels: one spun after watching a video ad, with a
 * cooldown between spins, and one spun by paying in-game currency. A private State value tracks
 * where the window is: idle, waiting on an ad, spinning, cooling down or closing. Pressing spin
 * either starts an ad, whose result SlowUpdate polls, or pays the price, and both paths meet in
 * OnAdFinished, which picks the prize and starts the spin animation. The wheel view then raises
 * onSpinEnd and onApplyReward, and OnApplyReward hands out the prize, advances the jackpot counter
 * and schedules resets through delayed callbacks. Switching wheels runs TearDown, WireUp and
 * RefreshView in that order, and _diamondWheelActive, set in WireUp, picks the branch most methods
 * take.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Futurama.Service;
using Alsanor.Foundation;

namespace Alsanor.Futurama
{
    public class AdSpinMediator : ManagedMediator<ISpinWindowView>
    {
        //state of the wheel
        private enum State
        {
            Idle,
            Unavailable,
            WatchingAd,
            Spinning,
            Timer,
            Closing
        }

        /// <summary>
        /// All delays below are in seconds and are passed to delayedExecution; OnApplyReward adds
        /// JACKPOT_DELAY_TIME to the reset and switch delays when a jackpot is paid, so with a
        /// jackpot the ad wheel resets after 1 + 6.7 = 7.7 seconds instead of 1.
        /// </summary>
        public const float RESET_WHEEL_DELAY = 1;
        public const float RESET_TIMER_DELAY = 1;
        public const float SWITCH_WHEEL_DELAY = 2.5f;

        public const float JACKPOT_DELAY_TIME = 6.7f;
        public const float JACKPOT_PRIZE_SWITCH_DELAY = 2.5f;

        /// <summary>
        /// Set to Closing by OnHide so that delayed SetDevilText calls do nothing; OnClose and
        /// SwitchWheel refuse to act while this is Spinning or WatchingAd.
        /// </summary>
        private State _state = State.Idle;
        /// <summary>
        /// Index into _prizes of the current result; written by OnAdFinished and read later by
        /// OnSpinEnd, GetPrizeLocalization and OnApplyReward, so it must stay unchanged until the
        /// reward is applied.
        /// </summary>
        private int _prize;

        /// <summary>
        /// Set when a diamond spin lands on FreeCashSpin; the next diamond spin then skips the
        /// price and clears it.
        /// </summary>
        private bool _freeSpin;
        private bool _diamondWheelActive;
        private List<Settings.AdSpin.Prize> _prizes;
        /// <summary>
        /// True from OnRegister until the first spin starts; SetDevilText uses it to choose
        /// new-session lines on the diamond wheel.
        /// </summary>
        private bool _newSession;
        /// <summary>
        /// Stays null until RefreshView runs for the ad wheel, so SetDevilText checks for null
        /// before reading it.
        /// </summary>
        private ReturnValue<GetAdSpinStatus.Status> adSpinStatusReturnValue;
        private bool _eventActive;

        /// <summary>
        /// DateTime.MinValue marks an unset time; Track only reports an ad duration when both of
        /// these are set, and TrackAdFinished puts them back to MinValue afterwards.
        /// </summary>
        private DateTime _adStarted = DateTime.MinValue;
        private DateTime _adFinished = DateTime.MinValue;

        [Inject]
        public IVideoAdsService videoAdsService { get; set; }

        [Inject]
        public ISettings settingsConfig { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public HandleVideoAdsRewardSignal handleVideoAdsReward { get; set; }

        [Inject]
        public HandleDiamondSpinRewardSignal handleDiamondSpinReward { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public GetAdSpinStatusSignal getAdSpinStatus { get; set; }
        
        [Inject]
        public TrackAdImpressionSignal trackAdImpression { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreen { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IAchievementsService achievementsService { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public IUIState uiState { get; set; }
        
        [Inject]
        public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // Both jackpot tables are updated for the player's level before any view data is
            // built, so RefreshView and RefreshJackpotBar read prizes that match the current
            // level.
            settingsConfig.adSpin.UpdateJackpotPrizesBasedOnLevel(user.levelProgress);
            settingsConfig.diamondWheel.UpdateJackpotPrizesBasedOnLevel(user.levelProgress);

            // When the diamond wheel should be shown, the view swaps to it and the handlers are
            // rewired so WireUp sees the new wheel type; otherwise, if the diamond wheel is still
            // marked active, SwitchWheel turns back to the ad wheel.
            if (ShouldShowDiamondWheel())
            {
                view.ShowDiamondWheel();

                // TearDown runs first so handlers on the current wheel are not added twice by
                // WireUp.
                TearDown();
                WireUp();
                RefreshView();
            }
            else if (_diamondWheelActive)
            {
                SwitchWheel();
            }

            _newSession = true;
        }

        protected override void WireUp()
        {
            // The wheel's runtime type decides the mode; only the ad wheel listens to the slow
            // update, because polling the ad service and counting down the cooldown apply to it
            // alone.
            if (view.currentWheel.GetType() == typeof(DiamondWheelView))
            {
                _diamondWheelActive = true;
            }
            else
            {
                _diamondWheelActive = false;
                slowUpdate.AddListener(SlowUpdate);
            }

            view.currentWheel.onSpinButtonPressed += OnSpinButtonPressed;
            view.currentWheel.onSpinEnd += OnSpinEnd;
            view.currentWheel.onApplyReward += OnApplyReward;
            view.currentWheel.onClose += OnClose;
            view.currentWheel.onSwitchWheel += OnSwitchWheel;

            // Read at each rewire; when true, OnAdFinished doubles the logged and tracked ad-wheel
            // amount, and the flag is also passed to the wheel's Setup.
            _eventActive = events.currentEventType == EventTypeId.DoubleAdSpinReward;
        }

        protected override void TearDown()
        {
            view.currentWheel.onSpinButtonPressed -= OnSpinButtonPressed;
            view.currentWheel.onSpinEnd -= OnSpinEnd;
            view.currentWheel.onApplyReward -= OnApplyReward;
            view.currentWheel.onClose -= OnClose;
            view.currentWheel.onSwitchWheel -= OnSwitchWheel;

            // Removing the listener always is harmless for the diamond wheel, which never added
            // it.
            slowUpdate.RemoveListener(SlowUpdate);
        }

        protected override void OnShow()
        {
            base.OnShow();
            trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object> {
                {"st1", "Open"}
            });
            // Stops the world-map music; FadeInMusic then starts both wheel tracks and sets the
            // Game stream's volume for the active wheel.
            audioService.FadeOut(MusicStreamId.WorldMap);

            VideoAdsService.State vasState = videoAdsService.GetState();
            Log.InfoFormat("ADSPIN : VIDEO SERVICE STATE {0}; SECONDS UNTIL NEXT SPIN {1}", vasState, GetSecondsUntilNextSpin());

            FadeInMusic();
            // Ends the loading screen that OnClose or an earlier screen started; the empty
            // delegate means nothing runs afterwards.
            loadingScreen.FinishLoading(delegate {});
        }

        protected override void OnBackButtonPressed()
        {
            // Goes through OnClose, so the back button is ignored the same way while an ad plays
            // or the wheel spins.
            OnClose();
        }

        public override void RefreshView()
        {
            // The jackpot counters come from the active wheel: numberOfAdSpins or
            // numberOfDiamondSpins against the matching jackpotNumberofSpins.
            var jackpotViewData = new JackpotProgressView.JackpotViewData();
            jackpotViewData.jackpotSpins = NumberOfCurrentSpins();
            jackpotViewData.totalNumberJackpotSpins = JackpotNumberOfSpins();


            if (_diamondWheelActive)
            {
                _prizes = settingsConfig.diamondWheel.prizes;

                // A negative index means no jackpot prize has been rolled yet, so one is chosen
                // and the user saved; later rolls happen in RefreshJackpotBar after a jackpot is
                // paid.
                if (user.diamondJackpotRewardIndex < 0)
                {
                    user.diamondJackpotRewardIndex = settingsConfig.diamondWheel.GetRandomJackpotIndex();
                    saveUser.Dispatch(false);
                }

                var viewData = new SpinWindowView.ViewData
                {
                    prizes = _prizes,
                    // Diamond wheel does not care about ad spin status
                    status = GetAdSpinStatus.Status.AdsAvailable,
                    jackPotRewardIndex = user.diamondJackpotRewardIndex
                };

                jackpotViewData.jackPotPrizeIndex = user.diamondJackpotRewardIndex;
                viewData.jackpotData = jackpotViewData;


                view.currentWheel.Setup(viewData, _eventActive, ShouldDiamondWheelBeEnabled());


                view.currentWheel.titleText = localizationService.GetText("ui_cashspin_title");
                view.currentWheel.titleAdditionText = localizationService.GetText("ui_cashspin_title_addition");
                view.currentWheel.buttonText = localizationService.GetText("ui_adspin_spin", settingsConfig.diamondWheel.spinPrice);
                view.currentWheel.spinPrice = settingsConfig.diamondWheel.spinPrice;
                view.currentWheel.unlimitedLivesMinutesText = localizationService.GetText("ui_cashspin_mins");

                // The devil text is set one second later, after the wheel reset has had time to
                // finish; SetDevilText skips the update if the window is closing by then.
                delayedExecution.Dispatch(RESET_WHEEL_DELAY, SetDevilText);

                // This flag is set before the user is sent to buy currency; on return, if they can
                // now pay, the spin is pressed for them 1.5 seconds later. The flag is cleared
                // either way, so this happens once.
                if (user.boughtCurrencySuccessful)
                {
                    if (user.currency >= settingsConfig.diamondWheel.spinPrice)
                    {
                        delayedExecution.Dispatch(RESET_WHEEL_DELAY + 0.5f, OnSpinButtonPressed);
                    }
                    user.boughtCurrencySuccessful = false;
                }
            }
            else
            {
                _prizes = settingsConfig.adSpin.GetPrizeList(user);

                // First time we've accessed the Wizard's Wheel. Make a new reward index ready
                if (user.adSpinJackpotRewardIndex < 0)
                {
                    user.adSpinJackpotRewardIndex = settingsConfig.adSpin.GetRandomJackpotIndex();
                    saveUser.Dispatch(false);
                }


                // The status is read from the ReturnValue right after Dispatch.
                adSpinStatusReturnValue = new ReturnValue<GetAdSpinStatus.Status>();
                getAdSpinStatus.Dispatch(adSpinStatusReturnValue);

                GetAdSpinStatus.Status status = adSpinStatusReturnValue.value;

                // With payments disabled the wheel always shows ads as available, matching
                // OnSpinButtonPressed, which then skips the ad and spins directly.
                if (settingsConfig.disablePayments)
                {
                    status = GetAdSpinStatus.Status.AdsAvailable;
                }

                //if timer is still active, set state to Timer
                if (IsTimerActive())
                {
                    _state = State.Timer;
                }
                else
                {
                    _state = State.Idle;
                }

                var viewData = new SpinWindowView.ViewData
                {
                    prizes = _prizes,
                    status = status,
                    jackPotRewardIndex = user.adSpinJackpotRewardIndex
                };

                jackpotViewData.jackPotPrizeIndex = user.adSpinJackpotRewardIndex;
                viewData.jackpotData = jackpotViewData;

                view.currentWheel.Setup(viewData, _eventActive, ShouldDiamondWheelBeEnabled());

                view.currentWheel.titleText = localizationService.GetText("ui_adspin_title");
                view.currentWheel.buttonText = localizationService.GetText("ui_adspin_spin");
                view.currentWheel.unlimitedLivesMinutesText = localizationService.GetText("ui_adspin_mins");

                delayedExecution.Dispatch(RESET_WHEEL_DELAY, SetDevilText);
            }

            // Called with defaults, so the bar is drawn without animation or prize.
            RefreshJackpotBar();
        }

        protected override void OnHide()
        {
            _state = State.Closing;
            base.OnHide();
        }

        /// <summary>
        /// The arguments are all optional: doAnimation animates the bar, a non-null prize means a
        /// jackpot was just paid, reset asks the view to empty the bar, and a non-negative
        /// numberOfSpins replaces the stored count for display.
        /// </summary>
        private void RefreshJackpotBar(bool doAnimation = false, Settings.AdSpin.Prize prize = null, bool reset = false, int numberOfSpins = -1)
        {
            var jackpotViewData = new JackpotProgressView.JackpotViewData();
            jackpotViewData.jackpotSpins = NumberOfCurrentSpins();
            jackpotViewData.totalNumberJackpotSpins = JackpotNumberOfSpins();

            jackpotViewData.animate = doAnimation;
            jackpotViewData.jackpotPrize = prize;
            jackpotViewData.reset = reset;

            // OnApplyReward passes JackpotNumberOfSpins() - 1 here because the stored counter has
            // already been reset to 0 when the jackpot is shown.
            if (numberOfSpins >= 0)
            {
                jackpotViewData.jackpotSpins = numberOfSpins;
            }

            // The only difference is the text that's displayed
            if (_diamondWheelActive)
            {
                jackpotViewData.jackPotPrizeIndex = user.diamondJackpotRewardIndex;
                // Diamond jackpot quantities are shown in hours by integer division, so 7200 gives
                // 2 and 5400 gives 1.
                jackpotViewData.jackpotQuantity = localizationService.GetText("ui_cashspin_jackpotprize_h", settingsConfig.diamondWheel.GetJackpotPrizeFromIndex(user.diamondJackpotRewardIndex).quantity/3600);

                // A jackpot was just paid, so a new jackpot prize is rolled and saved; the index
                // and quantity above were already read from the old roll, so the bar still shows
                // the prize that was won.
                if (jackpotViewData.jackpotPrize != null)
                {
                    user.diamondJackpotRewardIndex = settingsConfig.diamondWheel.GetRandomJackpotIndex();
                    saveUser.Dispatch(true);
                }
            }
            else
            {
                jackpotViewData.jackPotPrizeIndex = user.adSpinJackpotRewardIndex;
                // Ad-wheel jackpot quantities are shown as they are, followed by the minutes text,
                // e.g. "30" plus that text.
                jackpotViewData.jackpotQuantity = string.Format("{0} {1}", settingsConfig.adSpin.GetJackpotPrizeFromIndex(user.adSpinJackpotRewardIndex).quantity, localizationService.GetText("ui_cashspin_mins"));

                if (jackpotViewData.jackpotPrize != null)
                {
                    user.adSpinJackpotRewardIndex = settingsConfig.adSpin.GetRandomJackpotIndex();
                    saveUser.Dispatch(true);
                }
            }

            // After showing a won jackpot for 2.5 seconds the bar is drawn again with reset set,
            // now from the newly rolled prize.
            if (jackpotViewData.jackpotPrize != null)
            {
                delayedExecution.Dispatch(JACKPOT_PRIZE_SWITCH_DELAY, () => RefreshJackpotBar(false, null, true));
            }

            view.currentWheel.RefreshJackpotBar(jackpotViewData);
        }

        /// <summary>
        /// Any one of the five reasons below selects the diamond wheel, but the final AND with
        /// ShouldDiamondWheelBeEnabled means it is never chosen while locked or disabled in
        /// settings.
        /// </summary>
        bool ShouldShowDiamondWheel()
        {
            bool show = false;

            DateTime utcNow = Alsanor.ThreadSafe.Time.UtcNow();

            // Payed user
            if (trackingService.amountDollarsSpent > settingsConfig.diamondWheel.defaultUserSpendPrice)
            {
                show = true;
            }

            // Within date range
            if (utcNow < settingsConfig.diamondWheel.diamondViewDefaultEndDate)
            {
                show = true;
            }

            // Can't access ads when offline
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                show = true;
            }

            // Has to wait ad spin cooldown
            if (IsTimerActive())
            {
                show = true;
            }

            // Just bought cash with rubies. Remain in the diamond wheel until the user spends cash
            if (user.boughtCurrencySuccessful)
            {
                show = true;
            }

            // E.g. a player who is offline but below unlockedAtGlobalLevel gets false here and
            // stays on the ad wheel.
            show &= ShouldDiamondWheelBeEnabled();

            return show;
        }

        /// <summary>
        /// Both checks must pass: the player's level progress must reach unlockedAtGlobalLevel and
        /// diamondWheelEnabled must be set.
        /// </summary>
        bool ShouldDiamondWheelBeEnabled()
        {
            bool show = true;

            // Diamond Wheel not yet unlocked
            show &= user.levelProgress >= new Progress(settingsConfig.diamondWheel.unlockedAtGlobalLevel);

            show &= settingsConfig.diamondWheel.diamondWheelEnabled;

            return show;
        }

        /// <summary>
        /// Chooses the line spoken by the wheel's character; it runs from delayed callbacks, so it
        /// first checks that the window is not closing.
        /// </summary>
        void SetDevilText()
        {
            // Skip any update if we're closing the window already
            if (_state == State.Closing)
            {
                return;
            }

            string text = string.Empty;

            if (_diamondWheelActive)
            {
                if (!user.hasUsedCashSpin)
                {
                    text = localizationService.GetText("ui_cashspin_firstspin");
                }
                else if (_newSession)
                {
                    // Random.Range with int arguments excludes the upper bound, so this picks key
                    // 1 or 2, and the after-spin key below picks 1 to 5.
                    text = localizationService.GetText(string.Format("ui_cashspin_newsession_{0}", UnityEngine.Random.Range(1, 3)));
                }
                else
                {
                    text = localizationService.GetText(string.Format("ui_cashspin_afterspin_{0}", UnityEngine.Random.Range(1, 6)));
                }
            }
            else
            {
                // Disabled by time cooldown
                bool downTimerIsActive = IsTimerActive();

                // Disabled by offers not available
				bool offersNotAvailable = false;
                if (adSpinStatusReturnValue != null)
                {
                    offersNotAvailable = adSpinStatusReturnValue.value == GetAdSpinStatus.Status.AdsAvailable;
                }

				offersNotAvailable |= settingsConfig.disablePayments;


                // Try finding a usefull reason as to why the claim button is inactive
                if (downTimerIsActive)
                {
                    text = localizationService.GetText("ui_adspin_afterspin_cooldown");
                }
                else if (offersNotAvailable)
                {
                    if (!user.hasUsedAdSpin)
                    {
                        text = localizationService.GetText("ui_adspin_firstspin");
                    }
                    else if (uiState.adSpin.sessionSpinCount == 0)
                    {
                        text = localizationService.GetText(RandomlyChooseOne("ui_adspin_newsession_1", "ui_adspin_newsession_2"));
                    }
                    else
                    {
                        text = localizationService.GetText(RandomlyChooseOne("ui_adspin_samesession_1", "ui_adspin_samesession_2"));

                    }
                }
                else if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    text = localizationService.GetText("ui_adspin_offline");
                }
                else 
                {
                    text = localizationService.GetText(RandomlyChooseOne("ui_adspin_afterspin_noads_1", "ui_adspin_afterspin_noads_2"));
                }
            }

            view.currentWheel.devilText = text;
        }

        /// <summary>
        /// Polls the video ad service for the ad wheel; the diamond wheel never adds this listener,
        /// and the early return also covers a call made after a switch.
        /// </summary>
        void SlowUpdate(float delta)
        {
            var vasState = videoAdsService.GetState();

            if (_diamondWheelActive)
            {
                return;
            }

            switch (_state)
            {
                case State.Idle:
                    break;
                case State.Unavailable:
                    break;

                // Only in WatchingAd is the ad result acted on; a finished ad moves to Spinning
                // before OnAdFinished so that OnClose and SwitchWheel refuse to act during the
                // spin.
                case State.WatchingAd:
                    if (vasState == VideoAdsService.State.CompletedOffer || vasState == VideoAdsService.State.AwardedCurrency)
                    {
                        _state = State.Spinning;
                        _adFinished = Alsanor.ThreadSafe.Time.UtcNow();
                        OnAdFinished();
                    }
                    else if (vasState == VideoAdsService.State.AbortedOffer)
                    {
                        // State goes back to Idle before OnClose, because OnClose returns early
                        // while in WatchingAd; the finish time is stored first so the Cancel event
                        // carries the ad duration.
                        _state = State.Idle;
                        _adFinished = Alsanor.ThreadSafe.Time.UtcNow();

                        var data = new TrackingCall.AdData
                        {
                            userEvent = TrackingCall.AdData.UserEventId.Cancel
                        };

                        Track(data);

                        OnClose();
                    }
                    else if (vasState == VideoAdsService.State.Error)
                    {
                        _state = State.Unavailable;
                        Log.Info("ADSPIN : AN ERROR OCCURED WITH THE VIDEO SERVICE");
                        RefreshView();
                    }
                    break;

                case State.Spinning:
                    break;

                // The countdown is shown as minutes and zero-padded seconds, e.g. 125 seconds
                // gives "2:05"; once nextAdSpinAt has passed, the view is rebuilt as Idle.
                case State.Timer:
                    TimeSpan timeRemaining = TimeSpan.FromSeconds(GetSecondsUntilNextSpin());
                    view.currentWheel.SetTimerText(timeRemaining.Minutes + ":" + timeRemaining.Seconds.ToString("00"));
                    if (!IsTimerActive())
                    {
                        _state = State.Idle;
                        RefreshView();
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the prize and starts the spin; called after a watched ad, directly for a diamond
        /// spin, and directly for the ad wheel when payments are disabled.
        /// </summary>
        void OnAdFinished()
        {
            int amount;

            if (_diamondWheelActive)
            {
                Settings.AdSpin.ItemValue itemValue;
                // The int Range excludes its upper bound, so the draw is 0 with chance 1 in
                // specialPrizeProbability, e.g. 1 in 20 for 20, and that gives the VeryHigh value.
                int speciaProb = UnityEngine.Random.Range(0, settingsConfig.diamondWheel.specialPrizeProbability);
                if (speciaProb < 1)
                {
                    itemValue = Settings.AdSpin.ItemValue.VeryHigh;
                }
                else
                {
                    // Otherwise the value comes from the prizeResults sequence in order, using an
                    // index saved on the user; it wraps to 0 past the end, so for 4 results the
                    // indexes go 0, 1, 2, 3, 0.
                    if (user.diamondWheelRewardIndex >= settingsConfig.diamondWheel.prizeResults.Count)
                    {
                        user.diamondWheelRewardIndex = 0;
                    }
                    itemValue = settingsConfig.diamondWheel.prizeResults[user.diamondWheelRewardIndex];
                    user.diamondWheelRewardIndex++;
                }

                _prize = settingsConfig.diamondWheel.GetRandomPrizeIndexFromValue(itemValue);
                amount = _prizes[_prize].quantity;

                view.currentWheel.devilText = localizationService.GetText(RandomlyChooseOne("ui_cashspin_whilespinning_1", "ui_cashspin_whilespinning_2"));
            }
            else
            {
                FadeInMusic();

                // The list is passed by ref, so the chosen index refers to whatever list
                // GetRandomPrizeIndex leaves in _prizes.
                _prize = settingsConfig.adSpin.GetRandomPrizeIndex(ref _prizes);
                amount = _prizes[_prize].quantity;
                // Only this local amount is doubled; it goes to the log and to tracking, while
                // OnApplyReward builds the reward from the prize's own quantity.
                if (_eventActive)
                {
                    amount *= 2;
                }
                
                Log.InfoFormat("AD SPIN : AWARDING PRIZE {0}, {1}", _prizes[_prize].type, amount);

                view.currentWheel.devilText = localizationService.GetText(RandomlyChooseOne("ui_adspin_whilespinning_1", "ui_adspin_whilespinning_2"));

                // Both counters count ad spins only: amountAdSpins drives HandleAchievements and
                // sessionSpinCount drives SetDevilText.
                achievementsService.amountAdSpins++;
                uiState.adSpin.sessionSpinCount++;
            }

            TrackAdFinished(_prizes[_prize].type, amount);


            // The wheel animates to the chosen index and later raises onSpinEnd and then
            // onApplyReward.
            view.currentWheel.BeginSpinWheel(_prize);
            audioService.Play(AudioId.AdWheelSpinning);
            _newSession = false;

            HandleAchievements();
        }

        /// <summary>
        /// All of the handling runs only when the mediator accepts input; in diamond mode a press
        /// outside Idle or Timer does nothing but the Use event below.
        /// </summary>
        void OnSpinButtonPressed()
        {
            IfAcceptingInput(delegate {

                if (_diamondWheelActive)
                {
                    if (_state == State.Idle || _state == State.Timer)
                    {
                        // A free spin bypasses the price check; otherwise the price is taken from
                        // currency and tracked as a "d_wheel" spin before spinning.
                        if (user.currency >= settingsConfig.diamondWheel.spinPrice || _freeSpin)
                        {
                            if (!_freeSpin)
                            {
                                user.currency -= settingsConfig.diamondWheel.spinPrice;
                                TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData
                                {
                                    type = "d_wheel",
                                    item = "spin",
                                    amountSpent = settingsConfig.diamondWheel.spinPrice
                                };
                                trackCurrencyTransaction.Dispatch(transactionData);
                            }

                            _state = State.Spinning;
                            _freeSpin = false;
                            OnAdFinished();
                        }
                        else
                        {
                            // The signal and user are copied into locals so the shop callback and
                            // the flag assignment work on those references.
                            ManagedViewEventSignal managedEvent = managedViewEvent;
                            var currentUser = this.user;

                            // Whether or not the purchase succeeds, the shop returns to this
                            // window with "!AdSpin".
                            uiState.shop.onPurchaseFinished = delegate(bool success) {
                                managedEvent.Dispatch("!AdSpin");
                            };

                            // The shortfall is passed to the out-of-currency screen, e.g. price 50
                            // with 30 currency gives 20.
                            int amountCurrencyRequired = settingsConfig.diamondWheel.spinPrice - user.currency;
                            uiState.outOfCurrency.amountCurrencyRequired = amountCurrencyRequired;
                            uiState.outOfCurrency.isActive = true;
                            uiState.shop.referral = UIState.Shop.Referral.AdSpin;

                            // Set before any purchase is made; RefreshView later checks it and
                            // auto-presses spin if the user can now pay.
                            currentUser.boughtCurrencySuccessful = true;

                            managedViewEvent.Dispatch("!OutOfCurrency");
                        }
                    }
                }
                else
                {
                    // With payments disabled the ad is skipped and the spin starts at once,
                    // without moving to WatchingAd or Spinning.
                    if (settingsConfig.disablePayments)
                    {
                        OnAdFinished();
                    }

                    else
                    {
                        _state = State.WatchingAd;
                        // Both music streams are muted while the ad plays; OnAdFinished calls
                        // FadeInMusic to bring them back.
                        audioService.SetStreamVolume(MusicStreamId.UI, 0);
                        audioService.SetStreamVolume(MusicStreamId.Game, 0);

                        videoAdsService.ShowAd();
                        _adStarted = Alsanor.ThreadSafe.Time.UtcNow();
                        // The finish time is cleared so a stale value cannot give a wrong duration
                        // for this ad.
                        _adFinished = DateTime.MinValue;


                        Track(new TrackingCall.AdData
                        {
                            userEvent = TrackingCall.AdData.UserEventId.Start
                        });
                    }
                }

                // st3 is "Jackpot" when this spin will pay the jackpot, e.g. with 10 spins per
                // jackpot and 9 counted, 9 < 9 fails and "Jackpot" is sent.
                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object> {
                    {"st1", "Use"},
                    {"st3", ((NumberOfCurrentSpins() < JackpotNumberOfSpins() - 1) ? String.Empty : "Jackpot")}
                });
            });
        }

        void OnSpinEnd()
        {
            int amount = _prizes[_prize].quantity;
            // Unlimited-lives quantities of 60 or more are shown in hours by integer division,
            // e.g. 120 gives 2 and 90 gives 1; smaller amounts stay in minutes.
            if (_prizes[_prize].type == RewardId.UnlimitedLives && _prizes[_prize].quantity > 59)
            {
                amount /= 60;
            }
            view.currentWheel.devilText = localizationService.GetText(GetPrizeLocalization(), amount);

            audioService.Play(AudioId.AdWheelPrizeAppear);

            delayedExecution.Dispatch(1.1f, delegate
            {
                audioService.Play(AudioId.AdWheelPrizeFlyAway);

            });
        }

        /// <summary>
        /// Builds the localisation key for the current prize from its lower-cased RewardId name,
        /// e.g. an ad-wheel FishyMeal of 3 gives "ui_adspin_reward_fishymeal_plural".
        /// </summary>
        string GetPrizeLocalization()
        {
            string translationKey = string.Empty;

            Settings.AdSpin.Prize prize = _prizes[_prize];

            if (_diamondWheelActive)
            {
                string suffix = string.Empty;
                if (prize.type == RewardId.UnlimitedLives)
                {
                    // Same 60-minute threshold as OnSpinEnd, so the key suffix matches the number
                    // shown: 120 gives "ui_cashspin_reward_unlimitedlives_hour".
                    suffix = prize.quantity >= 60 ? "_hour" : "_minutes";
                }
                translationKey = string.Format("ui_cashspin_reward_{0}", prize.type.ToString().ToLower() + suffix);
            }
            else
            {
                translationKey = string.Format(prize.isSpecial ? "ui_adspin_jackpot_{0}" : "ui_adspin_reward_{0}", prize.type.ToString().ToLower());

                if (prize.type == RewardId.FishyMeal || prize.type == RewardId.Doomlivery || prize.type == RewardId.Spheroboom)
                {
                    // A quantity of 0 or 1 takes the singular key.
                    translationKey += prize.quantity <= 1 ? "_singular" : "_plural";
                }
            }

            return translationKey;
        }

        /// <summary>
        /// Returns the cooldown text while nextAdSpinAt is in the future, and otherwise one of the
        /// two no-ads texts at random.
        /// </summary>
        string GetAfterspinText()
        {
            string text = string.Empty;

            if (IsTimerActive())
            {
                text = localizationService.GetText("ui_adspin_afterspin_cooldown");
            }
            else
            {
                text = localizationService.GetText(RandomlyChooseOne("ui_adspin_afterspin_noads_1", "ui_adspin_afterspin_noads_2"));
            }

            return text;
        }

        void OnApplyReward()
        {
            // The counter is raised later in this method, so the jackpot is due when the count
            // before this spin is one short of the total, e.g. 9 of 10.
            bool showJackpot = NumberOfCurrentSpins() >= JackpotNumberOfSpins() - 1;
            float jackpotDelay = !showJackpot ? 0 : JACKPOT_DELAY_TIME;
            Settings.AdSpin.Prize jackpotReward = null;

            // Animated with the count before the increment below.
            RefreshJackpotBar(true);

            if (_diamondWheelActive)
            {
                var reward = new HandleDiamondSpinReward.Reward
                {
                    name = _prizes[_prize].type,
                    amount = _prizes[_prize].quantity
                };
                // A free cash spin gives no reward of its own: the wheel resets and spin is
                // pressed again after the delay, taking the free path in OnSpinButtonPressed.
                if (reward.name == RewardId.FreeCashSpin)
                {
                    _freeSpin = true;
                    _state = State.Idle;
                    view.currentWheel.wheelObject.EasedReset();
                    delayedExecution.Dispatch(RESET_WHEEL_DELAY + jackpotDelay, OnSpinButtonPressed);
                }
                else
                {
                    handleDiamondSpinReward.Dispatch(reward);
                    delayedExecution.Dispatch(RESET_WHEEL_DELAY + jackpotDelay, ResetSpinButton);
                }

                user.numberOfDiamondSpins++;
                if (showJackpot)
                {
                    jackpotReward = settingsConfig.diamondWheel.GetJackpotPrizeFromIndex(user.diamondJackpotRewardIndex);

                    reward = new HandleDiamondSpinReward.Reward
                    {
                        name = jackpotReward.type,
                        amount = jackpotReward.quantity
                    };

                    // The lambda captures the local reward, which now holds the jackpot prize, and
                    // pays it 6.7 seconds later, after the jackpot animation.
                    delayedExecution.Dispatch(JACKPOT_DELAY_TIME, () => handleDiamondSpinReward.Dispatch(reward));

                    user.numberOfDiamondSpins = 0;
                }

                user.hasUsedCashSpin = true;
            }

            else
            {
                var reward = new HandleVideoAdsReward.Reward
                {
                    name = _prizes[_prize].type,
                    amount = _prizes[_prize].quantity
                };

                user.hasUsedAdSpin = true;
                // Setting nextAdSpinAt starts the cooldown that IsTimerActive, SlowUpdate and
                // SetDevilText read, e.g. with a recharge of 300 seconds the next ad spin opens
                // five minutes from now.
                user.nextAdSpinAt = Alsanor.ThreadSafe.Time.EpochTime() + settingsConfig.adSpin.rechargeTimeSeconds;

                handleVideoAdsReward.Dispatch(reward);
                delayedExecution.Dispatch(RESET_WHEEL_DELAY + jackpotDelay, ResetTimer);
                
                // When the diamond wheel is available the window moves to it 2.5 seconds after the
                // reward, plus the jackpot delay; ResetTimer runs first, after 1 second, and the
                // check inside skips the switch if the user has switched already.
                if (ShouldDiamondWheelBeEnabled())
                {
                    delayedExecution.Dispatch(SWITCH_WHEEL_DELAY + jackpotDelay, () =>
                            {
                                if (!_diamondWheelActive)
                                {
                                    SwitchWheel();
                                }
                            });
                }

                user.numberOfAdSpins++;
                if (showJackpot)
                {
                    jackpotReward = settingsConfig.adSpin.GetJackpotPrizeFromIndex(user.adSpinJackpotRewardIndex);

                    reward = new HandleVideoAdsReward.Reward
                    {
                        name = jackpotReward.type,
                        amount = jackpotReward.quantity
                    };

                    delayedExecution.Dispatch(JACKPOT_DELAY_TIME, () => handleVideoAdsReward.Dispatch(reward));

                    user.numberOfAdSpins = 0;
                }
            }

            // One second in, the bar is redrawn with the won prize at full count, since the stored
            // counter is already 0; RefreshJackpotBar then rolls the next jackpot and schedules
            // the reset.
            if (showJackpot)
            {
                delayedExecution.Dispatch(RESET_WHEEL_DELAY, () => RefreshJackpotBar(false, jackpotReward, false, JackpotNumberOfSpins() - 1));

                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object> {
                    {"st1", "Reward"},
                    {"st2", jackpotReward.type.ToString()},
                    {"st3", "Jackpot"},
                    {"ei1", 1}
                });
            }

            // Saves the spin counters, flags and cooldown changed above.
            saveUser.Dispatch(false);
        }

        /// <summary>
        /// Puts the ad wheel into cooldown: the wheel is disabled, the ad service is refreshed and
        /// the devil text follows half a second later; it does nothing if the diamond wheel has
        /// become active.
        /// </summary>
        void ResetTimer()
        {
            if (!_diamondWheelActive)
            {
                _state = State.Timer;
                view.currentWheel.SetWheelActive(false);
                videoAdsService.Refresh();
                delayedExecution.Dispatch(0.5f, SetDevilText);
            }
        }

        /// <summary>
        /// Makes the diamond wheel ready for another paid spin; it does nothing if the ad wheel has
        /// become active.
        /// </summary>
        void ResetSpinButton()
        {
            if (_diamondWheelActive)
            {
                view.currentWheel.wheelSpinButton.enabled = true;
                view.currentWheel.wheelObject.EasedReset();
                _state = State.Idle;
                delayedExecution.Dispatch(0.5f, SetDevilText);
            }
        }

        int NumberOfCurrentSpins()
        {
            return !_diamondWheelActive ? user.numberOfAdSpins : user.numberOfDiamondSpins;
        }

        int JackpotNumberOfSpins()
        {
            return !_diamondWheelActive ? settingsConfig.adSpin.jackpotNumberofSpins : settingsConfig.diamondWheel.jackpotNumberofSpins;
        } 

        /// <summary>
        /// While an ad plays or the wheel spins the close request is dropped, so the result and
        /// reward are not lost.
        /// </summary>
        void OnClose()
        {
            // Handle the case in which Close button is pressed while waiting for ad result
            if (_state == State.Spinning || _state == State.WatchingAd)
            {
                return;
            }

            IfAcceptingInput(delegate {
                ManagedViewEventSignal managedEvent = managedViewEvent;
                // "!Close" is dispatched only once the loading screen has started, through the
                // callback.
                loadingScreen.StartLoading(() => managedEvent.Dispatch("!Close"));

                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object> {
                    {"st1", "Close"}
                });

                audioService.FadeOut(MusicStreamId.UI);
                audioService.FadeOut(MusicStreamId.Game);
                audioService.FadeIn(MusicStreamId.WorldMap);
            });
        }

        void OnSwitchWheel()
        {
            SwitchWheel(true);
        }

        /// <summary>
        /// Toggles between the two wheels; trackWindow is true only for the user's own switch,
        /// which then logs a Close on the old wheel and an Open on the new one.
        /// </summary>
        void SwitchWheel(bool trackWindow = false)
        {
            if (!IsAcceptingInput())
                return;

            if (_state == State.Spinning || _state == State.WatchingAd)
            {
                return;
            }

            if (trackWindow)
            {
                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                {
                    {"st1", "Close"}
                });
            }

            if (view != null)
            {
                // The Game stream's volume is set from the wheel being left: 0.01 when leaving the
                // diamond wheel and 1 when leaving the ad wheel.
                audioService.SetStreamVolume(MusicStreamId.Game, _diamondWheelActive ? 0.01f : 1f);
                view.ToggleActiveWheel(true);
                // Rewiring after the toggle makes WireUp read the new wheel's type and set
                // _diamondWheelActive before RefreshView builds its data.
                TearDown();
                WireUp();
                RefreshView();

                if (trackWindow)
                {
                    trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                    {
                        {"st1", "Open"}
                    });
                }
            }
        }

        bool IsTimerActive()
        {
            return (GetSecondsUntilNextSpin() > 0);
        }

        /// <summary>
        /// Both values are Unix epoch seconds, so the result is negative once the cooldown has
        /// passed, e.g. nextAdSpinAt 1000 at time 1300 gives -300 and IsTimerActive is false.
        /// </summary>
        int GetSecondsUntilNextSpin()
        {
            int now = Alsanor.ThreadSafe.Time.EpochTime();
            int secondsLeft = user.nextAdSpinAt - now;
            return secondsLeft;
        }

        string RandomlyChooseOne(string keyA, string keyB)
        {
            // The int Range yields 0 to 99, so each key is picked half the time.
            return UnityEngine.Random.Range(0, 100) >= 50 ? keyB : keyA;
        }

        void Track(TrackingCall.AdData data)
        {
            data.origin = "Wheel";
            data.adType = TrackingCall.AdData.AdTypeId.Video;

            // The duration is reported in whole seconds, truncated, e.g. 31.6 seconds gives 31.
            if (_adStarted != DateTime.MinValue && _adFinished != DateTime.MinValue)
            {
                TimeSpan diff = _adFinished - _adStarted;
                data.currentAdDurationSeconds = (int)diff.TotalSeconds;
            }

            trackAdImpression.Dispatch(data);
        }

        void TrackAdFinished(RewardId rewardId, int rewardAmount)
        {
            // Only the ad wheel sends an ad End event and clears the ad times; both wheels send
            // the Reward event below.
            if (!_diamondWheelActive)
            {
                var data = new TrackingCall.AdData
                {
                    userEvent = TrackingCall.AdData.UserEventId.End,
                    rewardType = rewardId,
                    rewardAmount = rewardAmount
                };

                Track(data);
                _adStarted = DateTime.MinValue;
                _adFinished = DateTime.MinValue;
            }

            trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object> {
                {"st1", "Reward"},
                {"st2", rewardId.ToString()},
                {"ei1", rewardAmount}
            });
        }

        void HandleAchievements()
        {
            // The thresholds count ad spins only, and Unlock is requested again on every spin
            // after each threshold is reached.
            if (achievementsService.amountAdSpins >= 1)
            {
                achievementsService.Unlock("ACHIEVEMENT_ID_ADSPIN_1");
            }
            if (achievementsService.amountAdSpins >= 5)
            {
                achievementsService.Unlock("ACHIEVEMENT_ID_ADSPIN_2");
            }
            if (achievementsService.amountAdSpins >= 100)
            {
                achievementsService.Unlock("ACHIEVEMENT_ID_ADSPIN_3");
            }
        }

        void FadeInMusic()
        {
            // The UI stream plays the ad-wheel music and the Game stream the other track, audible
            // only when the diamond wheel is active.
            audioService.FadeIn(MusicStreamId.UI, AudioId.AdWheelBGMusic);
            audioService.FadeIn(MusicStreamId.Game, AudioId.BetterWheelBGMusic);
            audioService.SetStreamVolume(MusicStreamId.Game, _diamondWheelActive ? 1f : 0);
        }
    }
}
