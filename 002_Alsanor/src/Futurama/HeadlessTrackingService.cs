/*
 * Tracking service that records nothing: every Track call is ignored. The player reads as a
 * non-payer with no spend, rounds, level or Facebook id.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class HeadlessTrackingService : ITrackingService
    {
        public bool playerIsPayer { get { return false; } }

        public float amountDollarsSpent { get { return 0f; } }

        public int totalRoundsPlayed { get { return 0; } }

        public GatherAppTrackingDataSignal gatherAppTrackingData { private get; set; }

        /// <summary>
        /// Never assigned in this class, so it stays null.
        /// </summary>
        public Dictionary<BoostType, int> boostUsage { get; private set; }

        public string FBId { get { return null; } }

        public int levelAtSessionStart { get { return 0; } }

        /// <summary>
        /// The default DateTime, equal to DateTime.MinValue.
        /// </summary>
        public DateTime lastPurchaseDate { get { return new DateTime(); } }

        public void Track(TrackingCall call)
        {
        }

        public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
        {
        }

        public void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId)
        {
        }
    }
}
