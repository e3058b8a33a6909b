/*
 * Config contract: twitches keyed by int id, progress and daily lists, Update from a JSONNode, and
 * lookups for the next daily twitch or chain.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface ITwitcherConfig
    {
        Dictionary<int, TwitchBase> twitches { get; }

        List<ProgressTwitch> progressTwitches { get; }

        List<DailyTwitch> dailyTwitches { get; }

        void Update(JSONNode data);

        /// <summary>
        /// Both lookups take the last daily twitch id and the user's highest Progress.
        /// </summary>
        DailyTwitch GetNextDailyTwitchIfAvailable (int lastDailyTwitchId, Progress userHighestWorldLevel);

        List<DailyTwitch> GetNextDailyTwitchChainIfAvailable(int lastDailyTwitchId, Progress userHighestWorldLevel);

    }
}
