/*
 * Tracking contract: player insight values (payer state, spend, rounds, Facebook id, last
 * purchase, starting level and per-BoostType usage) plus calls that track a call object, a named
 * event or a Facebook request response.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface ITrackingService
    {
        GatherAppTrackingDataSignal gatherAppTrackingData {
            set;
        }
        // Values relevant for player insights
        bool playerIsPayer { get; }
        float amountDollarsSpent { get; }
        int totalRoundsPlayed { get; }
        // this is also relevant for last touchpoint before session end
        string FBId { get; }
        DateTime lastPurchaseDate { get; }

        int levelAtSessionStart { get; }

        Dictionary<BoostType, int> boostUsage { get; }

        void Track(TrackingCall call);
        /// <summary>
        /// dict defaults to null, so an event can be tracked by type alone.
        /// </summary>
        void TrackEvent(string eventType, Dictionary<string, object> dict = null);
        void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId);
    }
}
