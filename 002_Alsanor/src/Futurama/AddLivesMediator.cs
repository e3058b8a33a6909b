/*
 * Drives the out-of-lives popup. It fills the view from user, settings, pricing and lives data,
 * keeps the next-life countdown ticking from the slow update signal, and reacts to four view
 * actions: close, ask friends, buy and watch video. WireUp must run before anything else, because
 * it subscribes the signals and view events that TearDown later removes. A buyer tutorial can take
 * over the popup; while _tutorialMode is set, close, back, ask-friends and watch-video do nothing,
 * and only the buy action ends the tutorial. Video ad state changes arrive through a signal and
 * set the watch-video container, while _adStarted and _adFinished give the duration sent with ad
 * tracking.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Scripting;
using Alsanor.Futurama.UI.UIFlow;
using Alsanor.ThreadSafe;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    public class AddLivesMediator : ManagedMediator<IAddLivesView>
    {
        /// <summary>
        /// Seconds of accumulated slow-update time between countdown refreshes in OnUpdate.
        /// </summary>
        private const float UPDATE_INTERVAL = 0.2f;
        private float _timeElapse;
        /// <summary>
        /// Both stay at DateTime.MinValue until an ad is shown and a finish state arrives; Track
        /// adds a duration only when both are set.
        /// </summary>
        private DateTime _adStarted = DateTime.MinValue;
        private DateTime _adFinished = DateTime.MinValue;
        /// <summary>
        /// Set when RefreshView starts the buyer tutorial and cleared only by OnBuyLives; it gates
        /// every input handler.
        /// </summary>
        private bool _tutorialMode;

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public IFacebookService facebook { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public BuyLivesSignal buyLives { get; set; }

        [Inject]
        public AddLivesTutorialSignal addLivesTutorial { get; set; }

        [Inject]
        public ILives lives { get; set; }

        [Inject]
        public IVideoAdsService videoAdsService { get; set; }

        [Inject]
        public VideoAdsStatusUpdatedSignal videoAdsStatusUpdated { get; set; }

        [Inject]
        public HandleVideoAdsRewardSignal videoAdsCurrencyRewardedSignal { get; set; }

        [Inject]
        public TrackAdImpressionSignal trackAdImpression { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public ShowCrosslinkingInterstitialSignal showCrosslinkingInterstitialSignal { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        protected override void WireUp()
        {
            updateAppUI.AddListener(RefreshView);
            slowUpdate.AddListener(OnUpdate);
            videoAdsStatusUpdated.AddListener(OnVideoAdsStatusUpdated);

            view.onClose += OnClose;
            view.onAskFriends += AskFriends;
            view.onBuyLives += OnBuyLives;
            view.onWatchVideo += OnWatchVideo;

            RefreshView();

            // Hides the watch-video container and stamps _adFinished before asking the service to
            // refresh, so the container stays hidden until an OffersAvailable state arrives.
            OnVideoAdsStatusUpdated(VideoAdsService.State.RefreshingOffers);
            videoAdsService.Refresh();
        }

        protected override void TearDown()
        {
            updateAppUI.RemoveListener(RefreshView);
            slowUpdate.RemoveListener(OnUpdate);
            videoAdsStatusUpdated.RemoveListener(OnVideoAdsStatusUpdated);

            view.onClose -= OnClose;
            view.onAskFriends -= AskFriends;
            view.onBuyLives -= OnBuyLives;
            view.onWatchVideo -= OnWatchVideo;
        }

        protected override void OnShow()
        {
            // Opening is tracked with the referrer that the opener stored in uiState.addLives
            // before showing the popup.
            trackingService.TrackEvent("out_of_lives", new Dictionary<string, object>()
            {
                {"st1", "Open"},
                {"st2", UIState.AddLives.ReferrerToTrackingString(uiState.addLives.referrer)}
            });
            base.OnShow();
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_addlives_title");
            view.askFriendsText = localizationService.GetText("ui_addlives_askfriends_text");
            view.nextLifeInText = localizationService.GetText("ui_addlives_next_life_in_text");
            view.refillLivesText = localizationService.GetText("ui_addlives_refill_lives");
            view.watchVideoText = localizationService.GetText("ui_loading_title");
            view.tutorialFreeText = localizationService.GetText("ui_buyer_tutorial_free");
            // The refill time is divided by 60, so a setting of 1800 seconds appears in the text
            // as 30.
            view.tutorialDescriptionText = localizationService.GetText("tutorial_lives_01", settings.livesRefillTimeSeconds / 60);
            view.refillPrice = pricing.livesRefillPrice;
            view.refillLivesAmount = lives.maxLives;
            view.currentLivesAmount = user.lives;

            // True when the player is not logged in, so the button can trigger a login, or when
            // the friend list for ask_for_lives has at least one entry.
            bool hasFriendsPlaying = facebook.state != FacebookState.LoggedIn ||
                                     facebook.mfsService.GetUserList("ask_for_lives", settings.requestBlockDurationLives).Count > 0;
            view.SetAskFriendsContainerActive(hasFriendsPlaying);

            // Buying is offered only when no lives are left.
            view.SetBuyLivesContainerActive(user.lives == 0);

            UpdateRefillLivesTimer();

            // The appearing sound plays on every refresh, and RefreshView is also the
            // UpdateAppUISignal listener, so it is not limited to the first show.
            audioService.Play(AudioId.PopupAppearing);

            // The funnel step is the level progress times 100 plus 70, so progress 12 gives 1270;
            // the same base plus 71 marks the next step in OnBuyLives.
            if (ShouldShowTutorial())
            {
                view.BeginTutorial();
                _tutorialMode = true;
                trackFunnel.Dispatch(levelDataProvider.currentLevelProgress.ToInt() * 100 + 70, "Buyer_tutorial_lives_start");
            }
        }

        private void OnUpdate(float deltaTime)
        {
            // Outside the Active and Background states the ticks are ignored and the countdown
            // text is not touched.
            if (_viewState == UIFlow.ViewState.Active || _viewState == UIFlow.ViewState.Background)
            {
                _timeElapse += deltaTime;

                // With 0.1 second ticks, the third tick brings the total to 0.3, passes the 0.2
                // threshold and refreshes; the counter then restarts at zero rather than keeping
                // the 0.1 excess.
                if (_timeElapse > UPDATE_INTERVAL)
                {
                    UpdateRefillLivesTimer();
                    _timeElapse = 0f;
                }
            }
        }

        private void UpdateRefillLivesTimer()
        {
            // nextLifeAt and EpochTime are both epoch seconds, so the difference is the remaining
            // wait; it is zero or negative once the life is due.
            var currentTimeEpoch = user.nextLifeAt - Time.EpochTime();
            var nextLifeInTimeSpan = TimeSpan.FromSeconds(currentTimeEpoch);

            // The countdown shows only while lives are below the maximum and the wait is positive;
            // otherwise the lives-full text replaces it.
            if (user.lives < lives.maxLives && nextLifeInTimeSpan.TotalSeconds > 0)
            {
                view.nextLifeVisibility = true;
                // Builds minutes:seconds with a zero pad for single-digit seconds. For 125
                // seconds, Minutes is 2 and Seconds is 5, so the format becomes "{0}:0{1}" and
                // yields "2:05"; minutes are not padded.
                view.nextLifeTimeText = string.Format("{0}:" + (nextLifeInTimeSpan.Seconds >= 10 ? string.Empty : "0") + "{1}", nextLifeInTimeSpan.Minutes, nextLifeInTimeSpan.Seconds);
            }
            else
            {
                view.nextLifeVisibility = false;
                view.livesFullText = localizationService.GetText("ui_addlives_lives_full");
            }
        }

        private void OnBuyLives(int index)
        {
            // The local copies hold the audio service, UI state and view signal that the purchase
            // callback uses when the BuyLivesSignal handler invokes it.
            IfAcceptingInput(() =>
            {
                IAudioService audioService_ = audioService;
                IUIState uiState_ = uiState;
                ManagedViewEventSignal managedViewEvent_ = managedViewEvent;

                // In tutorial mode the first buy press makes no purchase. It ends the tutorial,
                // notifies the tutorial listeners, records funnel step 71 and emits the
                // !LivesAddedTutorial view event instead.
                if (_tutorialMode)
                {
                    _tutorialMode = false;
                    addLivesTutorial.Dispatch();
                    view.EndTutorial();
                    trackFunnel.Dispatch(levelDataProvider.currentLevelProgress.ToInt() * 100 + 71, "Buyer_tutorial_lives_step_1");
                    managedViewEvent_.Dispatch("!LivesAddedTutorial");
                    return;
                }

                // The purchase itself is left to the BuyLivesSignal handler. The callback it
                // receives plays the spend sound and then runs the callback the opener stored in
                // uiState.addLives, if there is one.
                buyLives.Dispatch(
                    () =>
                    {
                        audioService_.Play(AudioId.SpendCurrency);

                        if (uiState_.addLives.callback != null) uiState_.addLives.callback();
                    });
            });
        }

        private void OnClose()
        {
            // Closing is ignored during the tutorial, so the popup stays until the buy step ends
            // the tutorial.
            if(_tutorialMode)
            {
                return;
            }

            IfAcceptingInput(() =>
            {
                audioService.Play(AudioId.NegativeButton);
                audioService.Play(AudioId.PopupDisappearing);
                // Unlike the open event, the close event carries no referrer.
                trackingService.TrackEvent("out_of_lives", new Dictionary<string, object>()
                {
                    {"st1", "Close"}
                });

                CloseAndShowCrosslinkingIfOutOfLives();
            });
        }

        private void CloseAndShowCrosslinkingIfOutOfLives()
        {
            if (_tutorialMode)
            {
                return;
            }

            Action close = () =>
            {
                // The event name is scoped to this screen by prefixing _screenId.
                managedViewEvent.Dispatch(_screenId + "!Close");
            };

            // With no lives left, the crosslinking interstitial is shown first and is handed the
            // close action; with lives left, the popup closes at once.
            if (user.lives == 0)
            {
                showCrosslinkingInterstitialSignal.Dispatch(close, false);
            }
            else
            {
                // Close view.
                close();
            }
        }

        protected override void OnBackButtonPressed()
        {
            if (_tutorialMode)
            {
                return;
            }

            // Back behaves like the close button, including its input check, sounds and tracking.
            OnClose();
        }

        private void AskFriends()
        {
            if (_tutorialMode)
            {
                return;
            }

            // Logged-in players go to the friend selector with the mfs type set to ask_for_lives;
            // other players are only asked to log in.
            if (facebook.state == FacebookState.LoggedIn)
            {
                uiState.mfs.type = "ask_for_lives";
                managedViewEvent.Dispatch(_screenId + "!AskFriends");
            }
            else
            {
                facebook.Login();
            }
        }

        #region Videoads

        private void OnWatchVideo()
        {
            if (_tutorialMode) return;
            var data = new TrackingCall.AdData
            {
                userEvent = TrackingCall.AdData.UserEventId.Start
            };
            Track(data);

            // Starting a new ad clears the previous finish time, so a duration is measured only
            // once a finish state for this ad arrives.
            _adStarted = Time.UtcNow();
            _adFinished = DateTime.MinValue;

            // Locals are captured so that the reward callback uses the signals and audio service
            // held when the ad started.
            var videoAdsCurrencyRewardedSignal_ = videoAdsCurrencyRewardedSignal;
            var trackAdImpression_ = trackAdImpression;
            var audioService_ = audioService;

            // World-map music fades out while the ad plays and fades back in only from the reward
            // callback.
            audioService.FadeOut(MusicStreamId.WorldMap);

            videoAdsService.ShowAd((rewardId, rewardAmount) =>
                {
                    // The reward is booked as lives whatever rewardId the service passes;
                    // rewardAmount is used as given.
                    videoAdsCurrencyRewardedSignal_.Dispatch(new HandleVideoAdsReward.Reward
                    {
                        name = RewardId.Lives,
                        amount = rewardAmount
                    });

                    audioService_.FadeIn(MusicStreamId.WorldMap);

                    // This end event is dispatched directly rather than through Track, so it sets
                    // no duration.
                    trackAdImpression_.Dispatch(new TrackingCall.AdData
                    {
                        userEvent = TrackingCall.AdData.UserEventId.End,
                        rewardType = RewardId.Lives,
                        rewardAmount = rewardAmount,
                        origin = "Lives",
                        adType = TrackingCall.AdData.AdTypeId.Video
                    });
                });
        }

        private void OnVideoAdsStatusUpdated(VideoAdsService.State state)
        {
            // The watch-video container can be shown only when the player is missing lives and
            // payments are not disabled.
            bool canShowAd = user.lives < lives.maxLives && !settings.disablePayments;
            switch (state)
            {
                // Both states hide the container and stamp _adFinished, which gives Track its end
                // time for the duration.
                case VideoAdsService.State.RefreshingOffers:
                case VideoAdsService.State.CompletedOffer:
                    _adFinished = Time.UtcNow();
                    view.SetWatchVideoContainerActive(false);
                    break;
                case VideoAdsService.State.OffersAvailable:
                    UpdatedAdsViewState(canShowAd, true, localizationService.GetText("ui_addlives_watch_video"));
                    break;
                // After a reward, the offers are refreshed without changing the container here.
                case VideoAdsService.State.AwardedCurrency:
                    videoAdsService.Refresh(false);
                    break;
                // An aborted ad leaves the container up to canShowAd, disables the button and
                // shows the loading text while a new refresh runs. The cancel event includes a
                // duration because _adFinished was just set.
                case VideoAdsService.State.AbortedOffer:
                    _adFinished = Time.UtcNow();
                    UpdatedAdsViewState(canShowAd, false, localizationService.GetText("ui_loading_title"));
                    Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.Cancel });
                    videoAdsService.Refresh(false);
                    break;
                case VideoAdsService.State.OffersUnavailable:
                    Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.NoInventory });
                    view.SetWatchVideoContainerActive(false);
                    break;
                case VideoAdsService.State.Error:
                    Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.Error });
                    view.SetWatchVideoContainerActive(false);
                    break;
                case VideoAdsService.State.DeviceBlacklisted:
                case VideoAdsService.State.Idle:
                case VideoAdsService.State.EngagingOffer:
                    view.SetWatchVideoContainerActive(false);
                    break;
            }
        }

        /// <summary>
        /// Sets the container visibility, the button's interactability and the label text in one
        /// call.
        /// </summary>
        private void UpdatedAdsViewState(bool containerActive, bool buttonEnabled, string infoText = null)
        {
            view.SetWatchVideoContainerActive(containerActive);
            view.SetWatchVideoButtonInteractable(buttonEnabled);
            view.watchVideoText = infoText;
        }

        private void Track(TrackingCall.AdData data)
        {
            // Every event sent through Track is tagged with the Lives origin and the video type,
            // overwriting whatever the caller set.
            data.origin = "Lives";

            // Default Ad type is Video.
            data.adType = TrackingCall.AdData.AdTypeId.Video;

            // Calculate ad duration client-side.
            if (_adStarted != DateTime.MinValue && _adFinished != DateTime.MinValue)
            {
                // The cast truncates, so a span of 31.7 seconds is reported as 31.
                data.currentAdDurationSeconds = (int)(_adFinished - _adStarted).TotalSeconds;
            }            

            trackAdImpression.Dispatch(data);
        }

        #endregion

        private bool ShouldShowTutorial()
        {
            // All four must hold: the opener asked for the tutorial, FreeLivesClaimed is not set,
            // the tutorial is enabled in settings, and the player carries the newUser marker.
            return uiState.addLives.beginTutorial && !user.progressMarkers.IsSetInNormal("FreeLivesClaimed") &&
                   settings.buyerTutorials.livesTutorialEnabled && user.progressMarkers.IsSetInNormal("newUser");
        }
    }
}
