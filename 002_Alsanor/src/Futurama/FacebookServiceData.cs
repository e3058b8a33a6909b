/*
 * Holds the state FacebookService saves between launches: the login flag, cached friend lists,
 * awarded friends, per-level helper entries, the id for which the initial friend list was
 * recorded, and a format version. A fresh instance starts with every list empty and the current
 * version.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama {

    internal class FacebookServiceData {
        public bool isLoggedIn { get; set; }
        public List<FacebookUser> usersPlayingGame { get; set; }
        public List<FacebookUser> friendsNotPlaying { get; set; }
        public List<FacebookUser> awardedFriends { get; set; }
        public List<LevelHelper> levelHelpers { get; set; }
        public string savedInitialFriendListId { get; set; }
        public int version { get; set; }

        public FacebookServiceData() {
            usersPlayingGame = new List<FacebookUser>();
            friendsNotPlaying = new List<FacebookUser>();
            awardedFriends = new List<FacebookUser>();
            levelHelpers = new List<LevelHelper>();
            // New data carries the current version, so FacebookService keeps it on load.
            version = FacebookService.PERSITENT_DATA_VERSION;
        }
    }

    public class LevelHelper
    {
        public int levelIndex { get; set; }
        /// <summary>
        /// Comma-separated entries, parsed on each call to Count or UserList.
        /// </summary>
        public string users { get; set; }

        public LevelHelper()
        {
            users = string.Empty;
        }

        public int Count()
        {
            // An empty string still counts as 1, because Split returns one empty element.
            var list = users.Split(',');
            return list.Length;
        }

        public List<string> UserList()
        {
            var list = new List<string>();
            // Empty entries are kept; an empty string yields a list holding one empty string.
            var array = users.Split(',');
            foreach (string item in array)
            {
                list.Add(item);
            }
            return list;
        }

    }

}
