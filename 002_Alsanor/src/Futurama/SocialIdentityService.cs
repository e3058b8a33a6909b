/*
 * Tracks whether the player is signed in with a social identity, with Google Play as the primary
 * provider and Facebook as a secondary one. It runs IdentityService validation and reports the
 * outcome. Validation starts from a timer in Update, on resume, on Facebook login or logout, or
 * from explicit calls, and _state rejects overlapping runs while the lifecycle mode is Native.
 * IdentityService answers through HandleIdentityCallback with either a result or a conflict. A
 * result is finished on the main thread: tracking, persisting a rejected forced login, setting
 * loginState and broadcasting it. A conflict is stored and dispatched from a later Update.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Services.Identity;
    using Alsanor.Lambda.Control.Monad;

    /// <summary>
    /// Guarantees the components fetched with GetComponent in Awake exist on this GameObject.
    /// </summary>
    [RequireComponent(typeof(TrackingService))]
    [RequireComponent(typeof(FacebookService))]
    [RequireComponent(typeof(SbsCoreService))]
    [RequireComponent(typeof(LifeCycleService))]
    [RequireComponent(typeof(UserDataService))]
    public class SocialIdentityService : MonoBehaviour, ISocialIdentityService
    {
        /// <summary>
        /// None until the first validation starts, then Busy until a result sets Idle; a conflict
        /// alone does not set it back.
        /// </summary>
        public enum ServiceState
        {
            None,
            Idle,
            Busy
        }

        /// <summary>
        /// None until the first result or sign-out.
        /// </summary>
        public enum LoginState
        {
            None,
            LoggedIn,
            LoggedOut
        }

        private const int FETCH_CONFLICT_DATA_TIMEOUT = 30;
        /// <summary>
        /// Seconds between automatic login checks, counted down with Time.deltaTime; the first
        /// check uses the shorter delay set in Awake.
        /// </summary>
        private const float LOGIN_CHECK_DELAY = 36.5f; //seconds

        /// <summary>
        /// Gates automatic and resume-time validation through CanValidateIds; forced calls do not
        /// check it.
        /// </summary>
        public bool active { get; set; }
        public LoginState loginState { get; private set; }

        public ResolveIdentityConflictSignal resolveIdentityConflict { get; set; }
        public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { get; set; }

        /// <summary>
        /// Listener for FetchIdConflictData; if none is set, the fetched data is dropped.
        /// </summary>
        public System.Action<IdConflictData> idConflictDataAvailable { private get; set; }
        public System.Action<IdentityResult> conflictResolutionComplete { private get; set; }
        /// <summary>
        /// Starts as an empty delegate so BroadcastLoginStatus can invoke it without a null check.
        /// </summary>
        public System.Action<SocialIdentityService.LoginState> loginStatusChanged = delegate {};

        private const string PERSISTENT_DATA_FILENAME = "socialIdentyServicePersistentData";
        private GooglePlayIdentityProvider _googlePlayIdentityProvider;
        private IIdentityProvider _primaryIdentityProvider;
        private FacebookIdentityProvider _facebookIdentityProvider;
        private IdentityService _identityService;

        private SbsCoreService _coreService;
        private UserDataService _userDataService;
        private LifeCycleService _lifeCycleService;
        private FacebookService _facebookService;
        private TrackingService _trackingService;

        private ServiceState _state;
        private IdentityConflict _identityConflict;
        /// <summary>
        /// Kept until the main-thread finish, which uses it to decide whether a rejection is
        /// persisted.
        /// </summary>
        private bool _currentValidationForced;

        private float _loginCheckDelay;
        private Alsanor.Utils.PersistentData<SocialIdentityServiceData> _persistentData;

        /// <summary>
        /// Snapshots taken when validation starts, so TrackSocialLoginResult can report which ids
        /// changed.
        /// </summary>
        private string _oldSbsId;
        private string _oldSocialId;
        private TrackingCall.SocialLoginData.ConflictTypeId _lastConflictType;
        /// <summary>
        /// Last reported result, used to skip repeated NoPrimaryIdentity reports.
        /// </summary>
        private TrackingCall.SocialLoginData.ResultId _lastResultId;

        private void Awake()
        {
            _userDataService = GetComponent<UserDataService>();
            _lifeCycleService = GetComponent<LifeCycleService>();
            _coreService = GetComponent<SbsCoreService>();
            _facebookService = GetComponent<FacebookService>();
            _trackingService = GetComponent<TrackingService>();
            _state = ServiceState.None;
            loginState = LoginState.None;

            // Loaded here so ShouldForceValidate can read loginRejected from the first check on.
            string persistentDataPath = System.IO.Path.Combine(Utils.StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);
            _persistentData = new Alsanor.Utils.PersistentData<SocialIdentityServiceData>(persistentDataPath);
            _persistentData.Load();

            _googlePlayIdentityProvider = new GooglePlayIdentityProvider();
            // Google Play is wrapped as the primary provider, and Facebook is passed as the only
            // secondary one.
            _primaryIdentityProvider = _googlePlayIdentityProvider;
            _facebookIdentityProvider = new FacebookIdentityProvider();

            Alsanor.ThreadSafe.Unity3D.Init();
            _identityService = new IdentityService(
                Alsanor.Services.SBS.IdentityServiceIntegration,
                new PrimaryIdentityProvider(_primaryIdentityProvider),
                new System.Collections.Generic.List<IIdentityProvider> { _facebookIdentityProvider },
                HandleIdentityCallback,
                Utils.StoragePaths.SecureStoragePath
            );

            // First automatic check comes 10 seconds after start, not after the full interval.
            _loginCheckDelay = 10;
        }

        /// <summary>
        /// Paired with OnDisable, so a disabled component does not react to Facebook logins.
        /// </summary>
        private void OnEnable()
        {
            _facebookService.onLogin += OnFacebookLoginStatusChanged;
            _facebookService.onLogout += OnFacebookLoginStatusChanged;
        }

        private void OnDisable()
        {
            _facebookService.onLogin -= OnFacebookLoginStatusChanged;
            _facebookService.onLogout -= OnFacebookLoginStatusChanged;
        }

        /// <summary>
        /// Any Facebook login or logout forces validation without checking active or
        /// authentication. It is still refused while a run is Busy.
        /// </summary>
        private void OnFacebookLoginStatusChanged()
        {
            ForceValidateIdentities();
        }

        /// <summary>
        /// Reads the userData bucket of the given SBS user and reports its level progress as
        /// newIdGlobalLevelIndex. Nothing is done unless a listener is set, and parse errors are
        /// logged instead of thrown.
        /// </summary>
        public void FetchIdConflictData(string sbsUserId)
        {
            Alsanor.Services.SBS.KeyValueStore.ReadFromBucketAsync("userData", sbsUserId, FETCH_CONFLICT_DATA_TIMEOUT).QueueOnMainThread(
                result =>
                {
                    if (idConflictDataAvailable != null)
                    {
                        try
                        {
                            // Remote data saved in an older format is migrated with the user-data
                            // migrations before User reads it.
                            _userDataService.Migrate(result.Data);

                            var remoteUser = new User();
                            remoteUser.UpdateNetwork(Alsanor.Foundation.Json.JSON.Deserialize(result.Data.Data));

                            var conflictData = new IdConflictData
                                {
                                    newIdGlobalLevelIndex = remoteUser.levelProgress.ToInt()
                                };

                            idConflictDataAvailable(conflictData);
                        }
                        catch (System.Exception e)
                        {
                            Log.Error("SOCIAL ID SERVICE : ERROR WHILE PARSING REMOTE USER DATA DURING MERGE", e.Message);
                        }
                    }
                },
                error =>
                {
                    Log.Error("SOCIAL ID SERVICE : FAILED TO RETRIEVE REMOTE USER DATA DURING MERGE", error.Message);
                }
            );
        }

        public void AssociateFacebookId(string id, string userName)
        {
            // Validation only starts when Idle; during a run, or before the first result, the new
            // association waits for the next validation.
            _facebookIdentityProvider.setFacebookUser(id, userName, null);
            if (_state == ServiceState.Idle)
            {
                ValidateIdentities(true);
            }
        }

        /// <summary>
        /// Forced means Google Play sign-in is not silent; the call is still refused while Busy.
        /// </summary>
        public void ForceValidateIdentities()
        {
            ValidateIdentities(true);
        }

        /// <summary>
        /// Leaves _state and the persisted rejection flag as they are. Because loginState is then
        /// LoggedOut, the timer in UpdateLogin will try validation again.
        /// </summary>
        public void SignOut()
        {
            Log.Info("SOCIAL ID SERVICE : SIGNING OUT ...");

            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            _trackingService.socialId = string.Empty;
            loginState = LoginState.LoggedOut;

            BroadcastLoginStatus();
        }

        private void Update()
        {
            UpdateLogin(Time.deltaTime);

            // ResolveConflicts only stores the conflict. It is dispatched here once a
            // resolveIdentityConflict signal is assigned, with the lifecycle mode back to Unity,
            // and cleared so it goes out once.
            if (_identityConflict != null && resolveIdentityConflict != null)
            {
                Log.Info("SOCIAL ID SERVICE: TRIGGER RESOLVE CONFLICTS " + _identityConflict.ConflictType);
                _lifeCycleService.mode = LifeCycleService.Mode.Unity;
                resolveIdentityConflict.Dispatch(_identityConflict);
                _identityConflict = null;
            }
        }

        /// <summary>
        /// Example: with the initial delay of 10, the first check runs after 10 seconds and later
        /// ones every 36.5 seconds. A check only validates when allowed, not Busy and not already
        /// LoggedIn.
        /// </summary>
        private void UpdateLogin(float deltaTime)
        {
            if (_loginCheckDelay > 0)
            {
                _loginCheckDelay -= deltaTime;
                return;
            }

            _loginCheckDelay = LOGIN_CHECK_DELAY;

            if (CanValidateIds() && _state != ServiceState.Busy && loginState != LoginState.LoggedIn)
            {
                ValidateIdentities(ShouldForceValidate());
            }
        }

        private bool CanValidateIds()
        {
            bool valid = active && _coreService.state == AuthState.Authenticated;
            return valid;
        }

        /// <summary>
        /// Once a forced attempt has been rejected, automatic checks run silently.
        /// </summary>
        private bool ShouldForceValidate()
        {
            return !_persistentData.data.loginRejected;
        }

        /// <summary>
        /// Only on resume, and only when idle with the lifecycle in Unity mode, so a resume during
        /// a native sign-in does not start another run.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (!paused &&
                CanValidateIds() &&
                _state == ServiceState.Idle &&
                _lifeCycleService.mode == LifeCycleService.Mode.Unity)
            {
                ValidateIdentities(ShouldForceValidate());
            }
        }

        #region ID Validation and Identity Conflicts
        private void ValidateIdentities(bool forced)
        {
            Log.Info("SOCIAL ID SERVICE: VALIDATING IDS" + (forced ? " (FORCED)" : string.Empty));

            if (_state == ServiceState.Busy)
            {
                Log.Warning("SOCIAL ID SERVICE: VALIDATE IDs CALLED DURING ANOTHER VALIDATION", string.Empty);
                return;
            }

            // Non-forced runs use silent Google Play sign-in. The mode stays Native until a result
            // or a conflict dispatch sets it back to Unity.
            _googlePlayIdentityProvider.Silent = !forced;
            _state = ServiceState.Busy;
            _lifeCycleService.mode = LifeCycleService.Mode.Native;
            _currentValidationForced = forced;
            // Current ids are captured before validation can change them, for the tracking report.
            _oldSbsId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
            _oldSocialId = _trackingService.socialId;
            _lastConflictType = TrackingCall.SocialLoginData.ConflictTypeId.None;
            _identityService.ValidateIdentities();
        }

        /// <summary>
        /// The left side of Either is a finished result and the right side a conflict; both
        /// handlers return Unit so From has one result type.
        /// </summary>
        private void HandleIdentityCallback(Alsanor.Lambda.Control.Monad.Either<IdentityResult, IdentityConflict> identityCallback)
        {
            identityCallback.From<IdentityResult, IdentityConflict, Alsanor.Lambda.Data.Unit>(
                result => ContinueWithProgramInitialization(result),
                conflict => ResolveConflicts(conflict));
        }

        private Alsanor.Lambda.Data.Unit ResolveConflicts(IdentityConflict conflict)
        {
            Log.Info("SOCIAL ID SERVICE: SHOULD RESOLVE CONFLICTS " + conflict.ConflictType);
            _lastConflictType = TrackingCall.SocialLoginData.ConflictTypeToConflictTypeId(conflict.ConflictType);
            _identityConflict = conflict;
            return Alsanor.Lambda.Data.Unit.Default;
        }

        private Alsanor.Lambda.Data.Unit ContinueWithProgramInitialization(IdentityResult result)
        {
            Log.InfoFormat("SOCIAL ID SERVICE: CONTINUE WITH SBS USER ID {0}", Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
            // After any result, Google Play stays silent until the next ValidateIdentities sets it
            // again.
            _googlePlayIdentityProvider.Silent = true;

            // Social.localUser and the components are accessed on the main thread through the
            // dispatcher.
            Promises.MainThreadDispatcher.Dispatch(() =>
            {
                string socialId = UnityEngine.Social.localUser.id;
                Log.InfoFormat("SOCIAL ID SERVICE: VALIDATION FINISHED WITH RESULT {0} AND ID >{1}<", result, socialId);

                TrackSocialLoginResult(socialId, result);

                if (conflictResolutionComplete != null)
                {
                    conflictResolutionComplete(result);
                }

                // Only forced attempts count as a rejection; a failed silent check is not
                // persisted.
                if (_currentValidationForced && (result == IdentityResult.IdentityUnverified || result == IdentityResult.NoPrimaryIdentity))
                {
                    Log.Info("SOCIAL ID SERVICE: LOGIN REJECTED -> PERSIST");
                    _persistentData.data.loginRejected = true;
                    _persistentData.Write();
                }

                SetLoginStatus(result);
                _currentValidationForced = false;
                _state = ServiceState.Idle;
                _lifeCycleService.mode = LifeCycleService.Mode.Unity;
            });

            return Alsanor.Lambda.Data.Unit.Default;
        }

        /// <summary>
        /// Overwrites the tracked socialId only with a non-empty id. Old ids are reported only when
        /// they differ: an old SBS id "a" with current "b" reports "a", while equal ids report
        /// null.
        /// </summary>
        private void TrackSocialLoginResult(string socialId, IdentityResult result)
        {
            if (!string.IsNullOrEmpty(socialId))
            {
                _trackingService.socialId = socialId;
            }

            // A run of NoPrimaryIdentity results is tracked only once; the snapshots are then left
            // uncleared.
            if (_lastResultId == TrackingCall.SocialLoginData.ResultId.NoPrimaryIdentity &&
                result == IdentityResult.NoPrimaryIdentity)
            {
                Log.Info("SOCIAL ID SERVICE: SKIP TRACKING FOR REPEATED NoPrimaryIdentity");
                return;
            }

            var sbsId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
            var data = new TrackingCall.SocialLoginData
            {
                result = TrackingCall.SocialLoginData.IdentyResultToResultId(result),
                conflictType = _lastConflictType,
                oldSbsId = (_oldSbsId != sbsId) ? _oldSbsId : null,
                oldSocialId = (_oldSocialId != socialId) ? _oldSocialId : null,
            };
            _trackingService.TrackSocialLogin(data);

            // Resets the snapshots so the next report starts clean.
            _lastConflictType = TrackingCall.SocialLoginData.ConflictTypeId.None;
            _oldSbsId = null;
            _oldSocialId = null;
            _lastResultId = TrackingCall.SocialLoginData.IdentyResultToResultId(result);
        }

        /// <summary>
        /// A result not listed here leaves loginState unchanged, but the state is still broadcast.
        /// </summary>
        private void SetLoginStatus(IdentityResult result)
        {
            switch (result)
            {
                case IdentityResult.IdentityUnverified:
                case IdentityResult.NoPrimaryIdentity:
                    loginState = SocialIdentityService.LoginState.LoggedOut;
                    break;
                case IdentityResult.IdentityVerified:
                case IdentityResult.IdentityVerifiedFirstTime:
                case IdentityResult.IdentityChanged:
                case IdentityResult.IdentityChangedToNew:
                case IdentityResult.IdentityChangedFromNone:
                    loginState = SocialIdentityService.LoginState.LoggedIn;
                    break;
            }
            Log.InfoFormat("SOCIAL ID SERVICE: RESULT = {0} -> STATE = {1}", result, loginState);

            BroadcastLoginStatus();
        }

        private void BroadcastLoginStatus()
        {
            // Both notifications depend on the signal being assigned, so loginStatusChanged is not
            // called without it.
            if (socialIDLoginStatusChanged != null)
            {
                socialIDLoginStatusChanged.Dispatch(loginState);
                loginStatusChanged(loginState);
            }
        }
        #endregion

        /// <summary>
        /// Persisted through PersistentData in secure storage; loginRejected is set after a
        /// rejected forced validation.
        /// </summary>
        private class SocialIdentityServiceData
        {
            public bool loginRejected { get; set; }
        }
    }
}
