/*
 * Keeps a feed of item ids whose timestamps are whole seconds after a fixed reference date. It
 * also tracks the last daily item, the last open time, OS notification times and an eTag. Add
 * forces each new timestamp past every stored one, and AddDailyTwitch builds on Add to record the
 * daily id and time too. Update replaces the feed from a JSON node and Export writes the same keys
 * back, with DateTime values as tick counts, so the two round-trip.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.Foundation.Json;
    using Alsanor.Foundation.Json.Mutable;

    public class TwitcherUserFeed : IUpdateable, ITwitcherUserFeed
    {
        public class Item
        {
            public int id;

            public int time;

            public DateTime dateTime
            {
                // Turns the stored second offset back into a DateTime by adding it to the
                // reference date.
                get { return REFERENCE_DATE.AddSeconds(this.time); }
            }
        }

        private const string CONTENT_KEY = "content";

        private const string ID_KEY = "i";

        private const string TIME_KEY = "t";

        public const string ETAG_KEY = "etag";

        private const string LAST_DAILY_TWITCH_TIME_KEY = "lastDailyTwitchTime";

        private const string LAST_DAILY_TWITCH_ID_KEY = "lastDailyTwitchId";

        private const string LAST_TWITCH_OPEN_TIME_KEY = "lastTwitchOpenTime";

        /// <summary>
        /// Zero point for every Item.time value; changing it would shift all timestamps already
        /// stored.
        /// </summary>
        private static readonly DateTime REFERENCE_DATE = new DateTime(2015, 1, 1);

        private const string DAILY_TWITCH_OS_NOTIFICATION_TIME_KEY = "dailyTwitchOSNotificationTime";

        public List<Item> items { get; set; }

        public DateTime nextDailyTwitchTime { get; set; }

        public DateTime lastDailyTwitchTime { get; set; }

        public int lastDailyTwitchId { get; set; }

        public List<DateTime> dailyTwitchOSNotificationTimes { get; private set; }

        public DateTime lastTwitchOpenTime { get; set; }

        public string eTag { get; set; }

        public TwitcherUserFeed()
        {
            this.Reset();
        }

        /// <summary>
        /// Sets the two last-time fields to tick zero; eTag and nextDailyTwitchTime are left as
        /// they are.
        /// </summary>
        public void Reset()
        {
            this.items = new List<Item>();
            this.lastDailyTwitchTime = new DateTime(0);
            this.lastDailyTwitchId = 0;
            this.lastTwitchOpenTime = new DateTime(0);
            this.dailyTwitchOSNotificationTimes = new List<DateTime>();
        }

        /// <summary>
        /// Linear scan that stops at the first item with a matching id.
        /// </summary>
        public bool Contains(int id)
        {
            bool result = false;
            foreach (Item current in this.items)
            {
                if (current.id == id)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps timestamps strictly increasing. If the newest stored time is 500 and time lies 300
        /// seconds after the reference date, the new item gets 501. On an empty feed
        /// GetLatestTimestamp returns int.MinValue, so the computed seconds win.
        /// </summary>
        public void Add(int id, DateTime time)
        {
            int seconds = (int) (time - REFERENCE_DATE).TotalSeconds;
            this.items.Add(new Item {id = id, time = Math.Max(seconds, this.GetLatestTimestamp() + 1)});
        }

        public void AddDailyTwitch(int id, DateTime time)
        {
            this.Add(id, time);
            this.lastDailyTwitchId = id;
            this.lastDailyTwitchTime = time;
            // nextDailyTwitchTime is set to DateTime.MaxValue whenever a daily item is added.
            this.nextDailyTwitchTime = DateTime.MaxValue;
        }

        private int GetLatestTimestamp()
        {
            int latest = int.MinValue;
            foreach (Item item in this.items)
            {
                if (item.time > latest)
                {
                    latest = item.time;
                }
            }

            return latest;
        }

        public void Update(JSONNode data)
        {
            // Items are cleared even for a null node; the other fields change only when data is
            // present.
            this.items.Clear();
            if (data != null)
            {
                if (data.HasKey(CONTENT_KEY))
                {
                    JSONArray content = data.GetCollection(CONTENT_KEY, null);
                    foreach (var item in content)
                    {
                        Item feedItem = new Item();
                        feedItem.id = item.GetInt(ID_KEY, 0);
                        // Absent i or t keys become 0, and times read here are not pushed forward
                        // the way Add does.
                        feedItem.time = item.GetInt(TIME_KEY, 0);
                        this.items.Add(feedItem);
                    }
                }

                // The three last-daily and open values fall back to their current values when
                // absent, but eTag becomes null and the notification list is emptied.
                this.lastDailyTwitchTime =
                    new DateTime(data.GetLong(LAST_DAILY_TWITCH_TIME_KEY, this.lastDailyTwitchTime.Ticks));
                this.lastDailyTwitchId = data.GetInt(LAST_DAILY_TWITCH_ID_KEY, this.lastDailyTwitchId);
                this.lastTwitchOpenTime =
                    new DateTime(data.GetLong(LAST_TWITCH_OPEN_TIME_KEY, this.lastTwitchOpenTime.Ticks));
                this.eTag = data.GetString(ETAG_KEY, null);
                this.dailyTwitchOSNotificationTimes.Clear();
                if (data.HasKey(DAILY_TWITCH_OS_NOTIFICATION_TIME_KEY))
                {
                    JSONArray notificationTimes =
                        data.GetCollection(DAILY_TWITCH_OS_NOTIFICATION_TIME_KEY, null);
                    if (notificationTimes != null)
                    {
                        foreach (var ticks in notificationTimes)
                        {
                            this.dailyTwitchOSNotificationTimes.Add(new DateTime(ticks.AsLong()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same keys Update reads: items as objects with i and t, DateTimes as ticks and
        /// notification times as a long array. nextDailyTwitchTime is not written, so it does not
        /// survive an export and update.
        /// </summary>
        public JSONNode Export()
        {
            JSONNode node = JSON.Factory.CreateObjectAsNode();
            JSONArray content = JSON.Factory.CreateArray();
            using (List<Item>.Enumerator enumerator = this.items.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Item item = enumerator.Current;
                    JSONNode itemNode = JSON.Factory.CreateObjectAsNode();
                    itemNode.Add(ID_KEY, item.id);
                    itemNode.Add(TIME_KEY, item.time);
                    content.Add(itemNode);
                }
            }

            node.Add(CONTENT_KEY, content);
            node.Add(LAST_DAILY_TWITCH_TIME_KEY, this.lastDailyTwitchTime.Ticks);
            node.Add(LAST_DAILY_TWITCH_ID_KEY, this.lastDailyTwitchId);
            node.Add(LAST_TWITCH_OPEN_TIME_KEY, this.lastTwitchOpenTime.Ticks);
            node.Add(ETAG_KEY, this.eTag);
            long[] notificationTicks = new long[this.dailyTwitchOSNotificationTimes.Count];
            for (int i = 0; i < this.dailyTwitchOSNotificationTimes.Count; i++)
            {
                notificationTicks[i] = this.dailyTwitchOSNotificationTimes[i].Ticks;
            }

            node.Add(DAILY_TWITCH_OS_NOTIFICATION_TIME_KEY, notificationTicks);
            return node;
        }
    }
}
