/*
 * Holds a player's tracking statistics: install time, round counters and streaks, results per
 * level under a string key, funnel step, social identifiers, spending, collection counts and boost
 * usage per boost type. The constructor gives a fresh record with the current UTC install time and
 * a new round id. The age value is worked out from the clock each time it is read and is kept out
 * of JSON output.
 */
using System;
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{

    public class TrackingServiceData
    {

        public TrackingServiceData()
        {
            installDateTime = DateTime.UtcNow;
            lastLevelPlayed = 0;
            lastLevelPlayedName = string.Empty;
            roundsPlayed = 0;
            roundsWon = 0;
            roundsLost = 0;
            failStreak = 0;
            reducedFailStreak = 0;
            winStreak = 0;
            // The "N" format gives the GUID as 32 hex digits with no hyphens.
            roundId = Guid.NewGuid().ToString("N");
            levelData = new Dictionary<string, LevelData>();
            lastFunnelStep = -1;
            fbId = string.Empty;
            socialId = string.Empty;
            totalAmountSpent = 0;
            lastWorldLevelPlayed = new Progress();
            totalCollectionRewardsClaimed = 0;
            totalCollectionCompleted = 0;
            totalBoostUsage = new Dictionary<BoostType, int>();
        }

        public DateTime installDateTime { get; set; }

        public int lastLevelPlayed { get; set; }

        public Progress lastWorldLevelPlayed { get; set; }

        public string lastLevelPlayedName { get; set; }

        public int roundsPlayed { get; set; }

        public int roundsWon { get; set; }

        public int roundsLost { get; set; }

        public int failStreak { get; set; }

        public int reducedFailStreak { get; set; }

        public int winStreak { get; set; }

        public string roundId { get; set; }

        public Dictionary<string, LevelData> levelData { get; set; }

        /// <summary>
        /// Seconds since installDateTime; the int cast drops the fraction, so an install 90.7 s ago
        /// reads as 90. JsonIgnore leaves it out of serialised data, since it is recomputed on
        /// every read.
        /// </summary>
        [JsonIgnore]
        public int age { get { return (int) (DateTime.UtcNow - installDateTime).TotalSeconds; } }

        public int lastFunnelStep { get; set; }

        public string fbId { get; set; }

        public string socialId { get; set; }

        public float totalAmountSpent { get; set; }

        public int totalCollectionRewardsClaimed { get; set; }

        public int totalCollectionCompleted { get; set; }
        
        /// <summary>
        /// The constructor does not set this, so it holds default(DateTime) until it is assigned.
        /// </summary>
        public DateTime lastPuchaseTime { get; set; }

        public Dictionary<BoostType, int> totalBoostUsage { get; set; }
        
        /// <summary>
        /// Counters for one level, kept in levelData under its string key; the empty constructor
        /// leaves every counter at zero.
        /// </summary>
        public class LevelData
        {
            public LevelData()
            {
            }

            public int roundsPlayed { get; set; }

            public int defeatsUntilWin { get; set; }

            public int earlyQuitsUntilWin { get; set; }

            public int roundsWon { get; set; }
        }
    }
}
