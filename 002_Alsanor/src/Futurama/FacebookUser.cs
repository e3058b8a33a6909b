/*
 * Stores a Facebook user's profile fields and, per request type, the epoch time when
 * SetRequestTimer last ran, which GetRequestTimer reads back.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class FacebookUser : UserBase, IFacebookUser
    {
        public FacebookUser()
        {
            requestTimers = new Dictionary<string, int>();
        }

        public FacebookUser(string facebookId)
        {
            this.facebookId = facebookId;
            requestTimers = new Dictionary<string, int>();
        }

        public string facebookId { get; set; }

        public string name { get; set; }

        public bool isPlayingGame { get; set; }

        public bool isLocalPlayer { get; set; }

        public Dictionary<string, int> requestTimers { get; set; }

        /// <summary>
        /// Built from facebookId on each read, so "123" gives "fb123".
        /// </summary>
        public string imageId { get { return "fb" + facebookId;} }

        public string imageUrl { get; set; }

        public void SetRequestTimer(string requestType)
        {
            // Overwrites any earlier time for the same request type.
            requestTimers[requestType] = ThreadSafe.Time.EpochTime();
        }

        public int GetRequestTimer(string requestType)
        {
            // A request type that was never set returns 0.
            int time = 0;
            requestTimers.TryGetValue(requestType, out time);
            return time;
        }

    }
}
