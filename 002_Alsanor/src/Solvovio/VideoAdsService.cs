/*
 * Drives the Fyber SDK to request, show and reward rewarded video ads, and reports progress as a
 * State value that is broadcast on every change. Init must run first: it starts the SDK settings,
 * adding the user id if there is one, and subscribes to authentication so an id that arrives later
 * is pushed into those settings. Refresh asks for an offer, OnAdAvailable keeps the ad, and ShowAd
 * plays it once and stores a reward callback. OnAdFinished maps how playback ended to a state, and
 * OnCurrencyResponse passes the award to that callback once.
 */
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using usi = UnityEngine.SystemInfo;
using Convert = System.Convert;
using static Alsanor.Services.SBS;

namespace Alsanor.Solvovio
{
    public class VideoAdsService : MonoBehaviour, IVideoAdsService
    {
        /// <summary>
        /// Changed only through SetState. Init sets Idle, a pending Refresh sets RefreshingOffers,
        /// and a device model found in Init's list sets DeviceBlacklisted.
        /// </summary>
        public enum State
        {
            Idle,
            RefreshingOffers,
            OffersAvailable,
            OffersUnavailable,
            EngagingOffer,
            AbortedOffer,
            CompletedOffer,
            RequestingCurrency,
            AwardedCurrency,
            Error,
            DeviceBlacklisted
        }

        /// <summary>
        /// If no signal is injected, state changes are still recorded but not broadcast.
        /// </summary>
        public VideoAdsStatusUpdatedSignal videoAdsStatusUpdatedSignal { private get; set; }

        public ISbsCoreService sbsCoreService { get; set; }

        private const string RESULT_CLOSE_FINISHED = "CLOSE_FINISHED";
        private const string RESULT_CLOSE_ABORTED = "CLOSE_ABORTED";
        private const string RESULT_ERROR = "ERROR";
        private const string APP_ID = "YOUR_FYBER_APP_ID";
        private const string SECURITY_TOKEN = "YOUR_FYBER_SECURITY_TOKEN";
        /// <summary>
        /// Native errors are collected until the counter goes past this value; then they are logged
        /// and the collection is cleared.
        /// </summary>
        private const int FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH = 5;

        private FyberPlugin.Settings _settings;
        private Ad _videoAd;
        private State _state;
        private List<string> _deviceBlacklist;
        private string _fyberNativeExceptionsMessages = string.Empty;
        private System.Action<string, int> _onReward;
        /// <summary>
        /// Set in OnApplicationPause and cleared in the next Update, which then calls the resume
        /// hook, so the hook runs from the frame loop once frames resume.
        /// </summary>
        private bool _wasPaused = false;
        private int _fyberNativeExceptionCounter;

        private void Start()
        {
            FyberAdColonyFix.AndroidInitializePlugin();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            _wasPaused = true;
            FyberAdColonyFix.AndroidPause();
        }

        private void Update()
        {
            if (_wasPaused)
            {
                _wasPaused = false;
                FyberAdColonyFix.AndroidResume();
            }
        }

        /// <summary>
        /// OnDisable removes the same method references, so a disabled component gets no SDK
        /// callbacks and enabling it again does not subscribe twice.
        /// </summary>
        private void OnEnable()
        {
            FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;
            FyberCallback.RequestFail += OnRequestFail;
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;
            FyberCallback.NativeError += OnNativeError;
            FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
        }

        private void OnDisable()
        {
            FyberCallback.AdAvailable -= OnAdAvailable;
            FyberCallback.AdNotAvailable -= OnAdNotAvailable;
            FyberCallback.RequestFail -= OnRequestFail;
            FyberCallback.AdStarted -= OnAdStarted;
            FyberCallback.AdFinished -= OnAdFinished;
            FyberCallback.NativeError -= OnNativeError;
            FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
        }

        /// <summary>
        /// sbsCoreService must be assigned before this call, because the method subscribes to its
        /// authentication event at the end.
        /// </summary>
        public void Init(List<string> deviceBlacklist)
        {
            Log.Info("VIDEO ADS : INIT");
            SetState(State.Idle);
            _deviceBlacklist = deviceBlacklist;

            var settingsBuilder = Fyber.With(APP_ID)
                .WithSecurityToken(SECURITY_TOKEN);

            // With no user id yet, the SDK starts without one; UpdateUserIdInFyberSettings
            // supplies it after authentication succeeds.
            if (!string.IsNullOrEmpty(Authentication.GetUserContext().user_id))
            {
                settingsBuilder = settingsBuilder
                    .WithUserId(Authentication.GetUserContext().user_id);
            }

            _settings = settingsBuilder.Start();

            // If Start returns null, only an error is logged, and later user id updates return
            // early.
            if (_settings != null)
            {
                _settings.NotifyUserOnReward(false);
                _settings.NotifyUserOnCompletion(false);
            }
            else
            {
                Log.Error("VIDEO ADS : INITIALISATION FAILED", string.Empty);
            }

            sbsCoreService.onAuthentificationSuccess += UpdateUserIdInFyberSettings;
        }

        /// <summary>
        /// The blacklist check comes before the pending check, so a blacklisted device never sends
        /// a request and rebroadcasts DeviceBlacklisted on each call. The one flag sets both reward
        /// and completion notices for this request.
        /// </summary>
        public void Refresh(bool shouldNotifyUserOnReward = false)
        {
            if (_deviceBlacklist != null && _deviceBlacklist.Contains(usi.deviceModel))
            {
                Log.Info("VIDEO ADS : DON\'T SHOW VIDEO ADS BECAUSE " + usi.deviceModel + " IS BLACKLISTED");
                SetState(State.DeviceBlacklisted);
            }
            else
            {
                // A second Refresh while one is pending is ignored. The state stays
                // RefreshingOffers until an availability or failure callback replaces it.
                if (_state == State.RefreshingOffers)
                {
                    return;
                }

                Log.Info("VIDEO ADS : REFRESH USING DEVICE " + usi.deviceModel);
                SetState(State.RefreshingOffers);
                var vcrBuilder = VirtualCurrencyRequester.Create()
                    .NotifyUserOnReward(shouldNotifyUserOnReward);

                RewardedVideoRequester.Create()
                    .NotifyUserOnCompletion(shouldNotifyUserOnReward)
                    .WithVirtualCurrencyRequester(vcrBuilder)
                    .Request();
            }
        }

        /// <summary>
        /// Does nothing unless a cached ad exists. Clearing _videoAd after Start means each ad
        /// plays once and another Refresh is needed. A new callback replaces any earlier one still
        /// waiting.
        /// </summary>
        public void ShowAd(System.Action<string, int> onReward = null)
        {
            if (_videoAd != null)
            {
                _onReward = onReward;
                _videoAd.Start();
                _videoAd = null;
            }
        }

        public State GetState()
        {
            return _state;
        }

        private void UpdateUserIdInFyberSettings()
        {
            if (_settings == null)
            {
                return;
            }

            var userId = Authentication.GetUserContext().user_id;
            Log.Info("VIDEO ADS : UPDATING WITH SBS USER ID " + userId);
            _settings.UpdateUserId(userId);
        }

        /// <summary>
        /// Only rewarded video events are handled, so events for other ad formats do not replace
        /// the cached ad or the state.
        /// </summary>
        private void OnAdAvailable(Ad ad)
        {
            if (ad.AdFormat != AdFormat.REWARDED_VIDEO)
            {
                return;
            }

            _videoAd = ad;
            SetState(State.OffersAvailable);
        }

        private void OnAdNotAvailable(AdFormat adFormat)
        {
            if (adFormat != AdFormat.REWARDED_VIDEO)
            {
                return;
            }

            SetState(State.OffersUnavailable);
        }

        private void OnRequestFail(RequestError error)
        {
            Log.DebugFormat("VIDEO ADS : REQUEST FAILED {0}", error.Description);
            SetState(State.Error);
        }

        private void OnAdStarted(Ad ad)
        {
            switch (ad.AdFormat)
            {
                case AdFormat.OFFER_WALL:
                    break;
                case AdFormat.REWARDED_VIDEO:
                    {
                        Log.Debug("VIDEO ADS : VIDEO AD STARTED");
                        break;
                    }
            }
        }

        /// <summary>
        /// Only a rewarded video result with status OK and message CLOSE_FINISHED counts as
        /// completed, and CLOSE_ABORTED as aborted. Any other message, or any status other than OK,
        /// sets Error. Offer wall results change nothing.
        /// </summary>
        private void OnAdFinished(AdResult result)
        {
            switch (result.AdFormat)
            {
                case AdFormat.OFFER_WALL:
                    break;
                case AdFormat.REWARDED_VIDEO:
                    {
                        Log.DebugFormat("VIDEO ADS : AD FINISHED WITH RESULT {0}", result.Message);
                        if (result.Status == AdStatus.OK)
                        {
                            switch (result.Message)
                            {
                                case RESULT_CLOSE_ABORTED:
                                    SetState(State.AbortedOffer);
                                    break;
                                case RESULT_CLOSE_FINISHED:
                                    SetState(State.CompletedOffer);
                                    break;
                                default:
                                    Log.ErrorFormat("VIDEO ADS : ERROR PLAYING VIDEO - {0}", result.Message);
                                    SetState(State.Error);
                                    break;
                            }
                        }
                        else
                        {
                            Log.ErrorFormat("VIDEO ADS : ERROR PLAYING VIDEO - {0}", result.Message);
                            SetState(State.Error);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// The stored callback gets the currency id and the delta converted by Convert.ToInt32, and
        /// is then cleared so one award is passed on only once. With no callback stored, the award
        /// only changes the state.
        /// </summary>
        public void OnCurrencyResponse(VirtualCurrencyResponse response)
        {
            Log.DebugFormat("VIDEO ADS : VIRTUAL CURRENCY RESPONSE RECEIVED, AMOUNT CURRENCY = {0}:{1}:{2}",
                response.CurrencyId, response.CurrencyName, response.DeltaOfCoins);

            var coinsDelta = Convert.ToInt32(response.DeltaOfCoins);
            SetState(State.AwardedCurrency);

            if (_onReward != null)
            {
                _onReward(response.CurrencyId, coinsDelta);
                _onReward = null;
            }
        }

        /// <summary>
        /// Error is broadcast and then Refresh runs at once, so listeners see Error followed right
        /// away by RefreshingOffers or DeviceBlacklisted.
        /// </summary>
        public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
        {
            Log.ErrorFormat("VIDEO ADS : UNABLE TO AWARD CURRENCY - {0} / {1} / {2}",
                vcsError.Type, vcsError.Code, vcsError.Message);

            SetState(State.Error);
            Refresh(false);
        }

        /// <summary>
        /// The state is broadcast on every call, even when the value has not changed.
        /// </summary>
        private void SetState(State newState)
        {
            _state = newState;
            BroadcastState();
        }

        private void BroadcastState()
        {
            if (videoAdsStatusUpdatedSignal != null)
            {
                videoAdsStatusUpdatedSignal.Dispatch(_state);
            }
        }

        /// <summary>
        /// Every native error sets Error, and each message is appended with a trailing space.
        /// Errors one to five only collect; the sixth pushes the counter to 6, past the limit of 5,
        /// so a warning is logged and the count and text reset for the next batch.
        /// </summary>
        private void OnNativeError(string message)
        {
            _fyberNativeExceptionCounter++;
            _fyberNativeExceptionsMessages += string.Format("{0} ", message);

            if (_fyberNativeExceptionCounter > FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH)
            {
                Log.WarningFormat("VIDEO ADS : {0} NATIVE EXCEPTIONS OCCURED", _fyberNativeExceptionCounter, _fyberNativeExceptionsMessages);
                _fyberNativeExceptionsMessages = string.Empty;
                _fyberNativeExceptionCounter = 0;
            }

            SetState(State.Error);
        }
    }
}
