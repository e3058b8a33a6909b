/*
 * Updateable user feed state: the item list, daily twitch timing and id, last open time,
 * notification times and an eTag, plus Export to JSONNode, Contains by id, and Add and
 * AddDailyTwitch, which take an id and a time.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface ITwitcherUserFeed : IUpdateable
    {
        List<TwitcherUserFeed.Item> items { get; set; }

        DateTime nextDailyTwitchTime { get; set; }

        DateTime lastDailyTwitchTime { get; set; }

        int lastDailyTwitchId { get; set; }

        DateTime lastTwitchOpenTime { get; set; }

        /// <summary>
        /// This list has no setter, unlike the other timing members.
        /// </summary>
        List<DateTime> dailyTwitchOSNotificationTimes { get; }

        string eTag { get; set; }

        void Reset ();

        JSONNode Export();

        bool Contains(int id);

        void Add(int id, DateTime time);
        void AddDailyTwitch(int id, DateTime time);
    }
}
