/*
 * Wraps the Facebook SDK for the game. On Awake it loads a saved snapshot of the login flag and
 * friend lists from secure storage, indexes those users by Facebook id, fetches sibling components
 * and builds the sub-services for basic data, requests, friend scores and friend selection. Start
 * initialises the SDK. Its callback and LoginCallback reconcile the SDK session with the saved
 * flag, and while the flag says logged in but the SDK does not, Update retries the login on a
 * timer a limited number of times. The login signal and event fire once until Logout resets them,
 * and the saved data is rewritten when login state, scores, basic data or award lists change.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;
using Debug = UnityEngine.Debug;

namespace Alsanor.Futurama {

    [RequireComponent(typeof(FriendScoresService))]
    [RequireComponent(typeof(ImageCachingService))]
    [RequireComponent(typeof(TrackingService))]
    [RequireComponent(typeof(UserDataService))]
    [RequireComponent(typeof(FacebookImageService))]
    public class FacebookService : MonoBehaviour, IFacebookService {
        /// <summary>
        /// Saved data whose version is below this is reset on load; FacebookServiceData stamps new
        /// instances with it.
        /// </summary>
        public const int PERSITENT_DATA_VERSION = 2;
        private const string PERSISTENT_DATA_FILENAME = "facebookServicePersistentData";
        /// <summary>
        /// Seconds between automatic login retries, measured against Time.time.
        /// </summary>
        private const float LOGIN_RETRY_DELAY = 123f;
        /// <summary>
        /// Retries per session; the counter goes back to zero when the app resumes from pause after
        /// SDK init.
        /// </summary>
        private const int MAX_LOGIN_RETRIES = 3;

        private SocialIdentityService _socialIdentityService;
        private TrackingService _trackingService;
        private FriendScoresService _friendScoresService;
        private ImageCachingService _imageCachingService;
        private UserDataService _userDataService;

        private bool _isInitialized;
        /// <summary>
        /// Guards OnLoggedIn so the login signal and onLogin fire only once until Logout clears it.
        /// </summary>
        private bool _onLoggedInHasBeenCalled;

        /// <summary>
        /// float.MaxValue means no retry is scheduled, because Time.time never exceeds it.
        /// </summary>
        private float _nextLoginAttempt = float.MaxValue;
        private int _amountLoginRetries;

        private PersistentData<FacebookServiceData> _persistentData;


        private static List<string> PERMISSIONS = new List<string>() { "public_profile,email,user_friends"};
        
        /// <summary>
        /// Starting with empty handlers lets the events be invoked without a null check.
        /// </summary>
        public event Action onLogin = () => { };
        public event Action onLogout = () => { };

        public HandleFacebookLoginSignal handleFacebookLoginSignal { private get; set; }
        public FacebookState state { get; set; }
        public string userId { get { return GetUserId(); } }

        public string userName {
            get {
                return myself != null ? myself.name : string.Empty;
            }
        }

        /// <summary>
        /// Derived from the two counters, which Start seeds from the saved lists and Logout sets to
        /// zero.
        /// </summary>
        public int friendsAmount { get { return friendsPlayingAmount + invitableFriendsAmount; } }

        public int friendsPlayingAmount { get; set; }

        public int invitableFriendsAmount { get; set; }

        /// <summary>
        /// These three lists are live references into the saved data, so changes to them are stored
        /// on the next Write.
        /// </summary>
        public List<FacebookUser> usersPlayingGame { get { return _persistentData.data.usersPlayingGame; } }

        public List<FacebookUser> friendsNotPlaying { get { return _persistentData.data.friendsNotPlaying; } }

        public List<LevelHelper> levelHelpers { get { return _persistentData.data.levelHelpers; } }

        /// <summary>
        /// Facebook id to user, filled from both saved lists on load; a repeated id overwrites the
        /// earlier entry.
        /// </summary>
        public Dictionary<string, FacebookUser> users { get; set; }
        public FacebookUser myself { get; set; }


        public FacebookBasicDataSubService basicDataService { get; private set; }
        public FacebookRequestSubService requestService { get; private set; }
        public FacebookFriendScoresSubService friendScoresService { get; private set; }
        public FacebookImageService imageService { get; private set; }
        public FacebookMFSSubService mfsService { get; private set; }

        /// <summary>
        /// Order matters: the saved data must exist before SetupSubServices subscribes its Write
        /// method, and the components must be fetched before the sub-services receive them.
        /// </summary>
        private void Awake() {
            users = new Dictionary<string, FacebookUser>();

            LoadPersistentData();
            ConnectServices();
            SetupSubServices();
        }

        private void LoadPersistentData() {
            Alsanor.ThreadSafe.Unity3D.Init();
            var persistentDataPath = System.IO.Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);
            _persistentData = new PersistentData<FacebookServiceData>(persistentDataPath);
            _persistentData.Load();

            // An older format is reset rather than converted, and the steps below read whatever
            // Reset leaves.
            if (_persistentData.data.version < PERSITENT_DATA_VERSION) {
                _persistentData.Reset();
            }

            FillUserDict(usersPlayingGame);
            FillUserDict(friendsNotPlaying);

            // The initial state comes only from the saved flag; UpdateState revises it once the
            // SDK has initialised.
            state =  _persistentData.data.isLoggedIn ? FacebookState.LoggedIn : FacebookState.LoggedOut;
        }

        private void FillUserDict(List<FacebookUser> userList) {
            for (var i = 0; i < userList.Count; i++) {
                var user = userList[i];
                // If several users are flagged isLocalPlayer, the last one found becomes myself.
                users[user.facebookId] = user;
                if (user.isLocalPlayer) {
                    myself = user;
                }
            }
        }

        private void ConnectServices() {
            _trackingService = GetComponent<TrackingService>();
            // Unlike the others this component is not listed in RequireComponent, so it may be
            // null; LoginCallback checks for that.
            _socialIdentityService = GetComponent<SocialIdentityService>();
            _friendScoresService = GetComponent<FriendScoresService>();
            _imageCachingService = GetComponent<ImageCachingService>();
            imageService = GetComponent<FacebookImageService>();
            _userDataService = GetComponent<UserDataService>();
        }

        private void SetupSubServices() {
            basicDataService = new FacebookBasicDataSubService(this);
            basicDataService.onBasicDataUpdate += BasicDataServiceOnBasicDataUpdate;

            friendScoresService = new FacebookFriendScoresSubService(this, basicDataService, _friendScoresService, _userDataService);
            // Friend score updates are written to storage straight away.
            friendScoresService.onFriendScoresUpdate += _persistentData.Write;

            requestService = new FacebookRequestSubService(this, _trackingService);
            mfsService = new FacebookMFSSubService(this, requestService);
        }

        private void Start() {
            _isInitialized = false;
            _onLoggedInHasBeenCalled = false;

            Log.Info("FACEBOOK : APP ID " + FacebookSettings.AppId);
            FB.Init(OnInitComplete);

            // Counts start from the lists loaded in Awake.
            invitableFriendsAmount = friendsNotPlaying.Count;
            friendsPlayingAmount = usersPlayingGame.Count;
        }

        private void OnInitComplete() {
            Log.Info("FACEBOOK : INIT COMPLETE, LOGGED IN = " + FB.IsLoggedIn + ", PERSISTENT DATA LOGGED IN = " + _persistentData.data.isLoggedIn);

            FB.ActivateApp();

            _isInitialized = true;
            
            // With the saved flag set, state becomes LoggedIn even if the SDK session is gone; the
            // retry in Update then tries to restore it.
            UpdateState();

            if (FB.IsLoggedIn) {
                OnLoggedIn();
                _nextLoginAttempt = float.MaxValue;
            } else if (_persistentData.data.isLoggedIn) {
                // Schedules the first automatic retry; at Time.time 10 it becomes due once time
                // passes 133.
                _nextLoginAttempt = Time.time + LOGIN_RETRY_DELAY;
            }
        }

        private void Update() {
            var time = Time.time;

            basicDataService.Update(time);
            requestService.Update(time);
            friendScoresService.Update(time);

            // Retries only while the saved flag is set, the scheduled time has passed and fewer
            // than three attempts were made since the last resume.
            if (
                    _persistentData.data.isLoggedIn 
                    && time > _nextLoginAttempt 
                    && _amountLoginRetries < MAX_LOGIN_RETRIES
            ) {
                Log.Info("FACEBOOK : RETRY LOGIN");
                FB.LogInWithReadPermissions(PERMISSIONS, LoginCallback);
                // Schedules the next attempt in advance; LoginCallback cancels it or reschedules
                // it from the callback time.
                _nextLoginAttempt = time + LOGIN_RETRY_DELAY;
                _amountLoginRetries++;
            }
        }

        private void OnApplicationPause(bool paused) {
            if (_isInitialized && !paused) {
                // Resuming grants a fresh set of retries; pauses before SDK init are ignored.
                _amountLoginRetries = 0;
            }
        }


        public void Login() {
            // Calls while a login is pending or already done are ignored.
            if (state == FacebookState.LoggingIn || state == FacebookState.LoggedIn) {
                Log.Info("FACEBOOK : DISCARD FB LOGIN, STATE = " + state);
                return;
            }

            state = FacebookState.LoggingIn;
            FB.LogInWithReadPermissions(PERMISSIONS, LoginCallback);
        }

        private void LoginCallback(ILoginResult result) {
            // Any pending retry is cancelled first and is rescheduled below only if the SDK is
            // still logged out while the saved flag says logged in.
            _nextLoginAttempt = float.MaxValue;
            // After a failed login with the saved flag false, state becomes LoggedOut, which lets
            // Login be called again.
            UpdateState();

            if (FB.IsLoggedIn) {
                HandleTrackingCall("login");
                OnLoggedIn();
                if (_socialIdentityService != null) {
                    _socialIdentityService.AssociateFacebookId(GetUserId(), string.Empty);
                }
            } else if (_persistentData.data.isLoggedIn) {
                _nextLoginAttempt = Time.time + LOGIN_RETRY_DELAY;
            }
        }

        private void OnLoggedIn() {
            if (_onLoggedInHasBeenCalled) {
                return;
            }

            Log.Info("FACEBOOK : LOGGED IN USER ID = " + GetUserId() + " / APP ID " + FB.AppId);
            // Saving the flag makes the next launch start as LoggedIn and retry if the SDK session
            // is gone.
            _persistentData.data.isLoggedIn = true;
            _persistentData.Write();
            _onLoggedInHasBeenCalled = true;

            if (handleFacebookLoginSignal != null) {
                handleFacebookLoginSignal.Dispatch();
            }

            onLogin();
        }

        private void UpdateState() {
            // LoggedIn if either the saved flag or the SDK says so; LoggedOut only when both are
            // false.
            state = !_persistentData.data.isLoggedIn && !FB.IsLoggedIn ? FacebookState.LoggedOut : FacebookState.LoggedIn;
        }


        public void Logout() {
            FB.LogOut();

            // Clears the in-memory index, the playing list and the image cache; friendsNotPlaying
            // and the award list stay in the saved data.
            users.Clear();
            usersPlayingGame.Clear();
            _imageCachingService.Clear();
            myself = null;
            invitableFriendsAmount = 0;
            friendsPlayingAmount = 0;

            // Clearing the saved flag stops Update from retrying.
            _persistentData.data.isLoggedIn = false;
            _persistentData.Write();

            state = FacebookState.LoggedOut;
            // Lets OnLoggedIn fire again after the next login.
            _onLoggedInHasBeenCalled = false;
            HandleTrackingCall("logout");

            onLogout();
        }

        private void HandleTrackingCall(string type) {
            if (_trackingService != null) {
                _trackingService.TrackFacebookGeneral(type);
            }
        }

        /// <summary>
        /// Always includes the local player; other playing users are included only when they have a
        /// score for the level and their picture is already cached.
        /// </summary>
        public List<FacebookUser> GetUsersWithScoresForLevel(int worldIndex, int levelIndex) {
            var friends = new List<FacebookUser>();

            for (var i = 0; i < usersPlayingGame.Count; i++) {
                var user = usersPlayingGame[i];
                if (user.isLocalPlayer
                    || (user.HasScore(worldIndex, levelIndex) && _imageCachingService.HasImage(user.imageId) )) {
                        friends.Add(user);
                    }
            }

            return friends;
        }


        public void SavePersistentData() {
            _persistentData.Write();
        }


        public void SaveAwardedFriends(List<string> awardedFriends)
        {
            var users = new List<FacebookUser>();

            foreach (string userId in awardedFriends)
            {
                if(this.users.ContainsKey(userId))
                {
                    users.Add(this.users[userId]);
                }
                else
                {
                    Log.Warning("USER ID NOT FOUND IN USERS IN SAVING FB INVITE REWARD: " + userId, string.Empty);
                }
            }

            // Ids missing from users are logged and skipped; found users are appended without
            // removing entries already present.
            _persistentData.data.awardedFriends.AddRange(users);
             _persistentData.data.awardedFriends = new List<FacebookUser>(_persistentData.data.awardedFriends);
             SavePersistentData();
        }

        public List<FacebookUser> GetNonAwardedUsers()
        {
            List<FacebookUser> nonAwardedUsers = new List<FacebookUser>();

            if(state == FacebookState.LoggedIn)
            {

                // On the first call for a logged-in user id, everyone currently playing is marked
                // as awarded, so only friends who start playing later count as non-awarded.
                if(_persistentData.data.savedInitialFriendListId != userId)
                {
                    var userIds = new List<string>();
                    foreach(var user in _persistentData.data.usersPlayingGame)
                    {
                        userIds.Add(user.facebookId);
                    }

                    SaveAwardedFriends(userIds);

                    // Set after SaveAwardedFriends has written, so it reaches storage with the
                    // next Write.
                    _persistentData.data.savedInitialFriendListId = userId;
                }

                foreach(var user in _persistentData.data.usersPlayingGame)
                {
                    // The local player is skipped; this expects myself to be set.
                    if(user.facebookId == myself.facebookId)
                        continue;

                    bool isAwarded = false;
                    // Linear scan by id, so cost grows with playing users times awarded entries.
                    foreach (var awardedUser in _persistentData.data.awardedFriends)
                    {
                        if(awardedUser.facebookId == user.facebookId)
                        {
                            isAwarded = true;
                        }
                    }
                    if(!isAwarded)nonAwardedUsers.Add(user);
                }
            }

            return nonAwardedUsers;
        }

        public void RemoveAwardedFriend()
        {
            if(_persistentData.data.awardedFriends != null && _persistentData.data.awardedFriends.Count > 0)
            {
                // Removes the earliest added award, since SaveAwardedFriends appends at the end.
                _persistentData.data.awardedFriends.RemoveAt(0);
                SavePersistentData();
            }
        }

        /// <summary>
        /// Read from the SDK's current token, so it is empty when no token exists, whatever the
        /// saved flag says.
        /// </summary>
        public static string GetUserId() {
            var aToken = AccessToken.CurrentAccessToken;
            return aToken == null ? string.Empty : aToken.UserId;
        }

        private void BasicDataServiceOnBasicDataUpdate() {
            // Writes the refreshed data before asking the image service to load all pictures.
            _persistentData.Write();
            imageService.LoadAllPictures();
        }

    }
}
