/*
 * Facebook service for headless runs. It always reports the user as logged in, with an empty id
 * and name and no friends. Every user list and sub-service is null. Login and Logout make no
 * network calls; they only raise the matching event at once.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class HeadlessFacebookService : IFacebookService
    {
        /// <summary>
        /// Starting with an empty delegate lets Login raise the event without a null check.
        /// Removing every subscriber never takes it back to null.
        /// </summary>
        private Action _onLogin = delegate { };
        public event Action onLogin
        {
            add { _onLogin += value; }
            remove { _onLogin -= value; }
        }

        private Action _onLogout = delegate { };
        public event Action onLogout
        {
            add { _onLogout += value; }
            remove { _onLogout -= value; }
        }

        /// <summary>
        /// Logged in even if Login was never called, so state checks pass without a login.
        /// </summary>
        public FacebookState state { get { return FacebookState.LoggedIn; } }
        public string userId { get { return string.Empty; } }
        public string userName { get { return string.Empty; } }
        public int friendsAmount { get { return 0; } }
        public int friendsPlayingAmount { get { return 0; } }
        public List<FacebookUser> usersPlayingGame { get { return null; } }
        public List<FacebookUser> friendsNotPlaying { get { return null; } }
        public FacebookBasicDataSubService basicDataService { get { return null; } }
        public FacebookFriendScoresSubService friendScoresService { get { return null; } }
        public FacebookImageService imageService { get { return null; } }
        public FacebookRequestSubService requestService { get { return null; } }
        public FacebookMFSSubService mfsService { get { return null; } }

        public HandleFacebookLoginSignal handleFacebookLoginSignal { private get; set; }

        public void Login()
        {
            _onLogin();
        }

        public void Logout()
        {
            _onLogout();
        }

        /// <summary>
        /// Always null, like the other user lists here, so callers must check before iterating.
        /// </summary>
        public List<FacebookUser> GetUsersWithScoresForLevel(int worldIndex, int levelIndex)
        {
            return null;
        }

        public void SavePersistentData()
        {
        }

        public void SaveAwardedFriends(List<string> awardedUsers)
        {
        }

        public List<FacebookUser> GetNonAwardedUsers()
        {
            return null;
        }

        public void RemoveAwardedFriend()
        {
        }

        public Dictionary<string, FacebookUser> users { get { return null; } }
        /// <summary>
        /// A plain auto-property: it stays null until something assigns it.
        /// </summary>
        public FacebookUser myself { get; set; }
    }
}
