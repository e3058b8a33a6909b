/*
 * Merges a local and a server twitcher feed into a new one. HandleMerge turns raw stored data into
 * feeds, treating null, empty or "null" text as an empty feed, and returns the merged result
 * serialized at the data service's format version. MergeTwitcherFeeds unions items by id, keeps
 * the later timestamps and the larger last daily twitch id, and rebuilds the pending daily
 * notification times.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;

namespace Alsanor.Solvovio
{
	public class TwitcherFeedMergeHandler : IMergeHandler
	{
		public ISbsData HandleMerge(ISbsData myData, ISbsData serverData)
		{
			var feed = new TwitcherUserFeed();
			var serverFeed = new TwitcherUserFeed();
			
			if (myData != null && !string.IsNullOrEmpty(myData.Data) && myData.Data.ToLowerInvariant() != "null")
			{
				feed.Update(JSON.Deserialize(myData.Data));
			}
			if (serverData != null && !string.IsNullOrEmpty(serverData.Data) && serverData.Data.ToLowerInvariant() != "null")
			{
				serverFeed.Update(JSON.Deserialize(serverData.Data));
			}
			
			var mergedFeed = MergeTwitcherFeeds(feed, serverFeed);
			return new SbsRichData(JSON.Serialize(mergedFeed.Export()), TwitcherFeedDataService.FORMAT_VERSION);
		}

		public ITwitcherUserFeed MergeTwitcherFeeds(ITwitcherUserFeed localFeed, ITwitcherUserFeed serverFeed)
		{
			var mergedFeed = new TwitcherUserFeed();

			// Local items are walked first and server items second; ids already merged are
			// skipped, so an item present in both feeds is added once.
			MergeFeedFromTo(localFeed, serverFeed, mergedFeed);
			MergeFeedFromTo(serverFeed, localFeed, mergedFeed);
			
			// sort by time from the earliest to the latest.
			mergedFeed.items.Sort((i1, i2) => i1.time.CompareTo(i2.time));

			mergedFeed.lastDailyTwitchTime = localFeed.lastDailyTwitchTime > serverFeed.lastDailyTwitchTime 
				? localFeed.lastDailyTwitchTime : serverFeed.lastDailyTwitchTime;
			mergedFeed.lastDailyTwitchId = Math.Max(localFeed.lastDailyTwitchId, serverFeed.lastDailyTwitchId);
			mergedFeed.lastTwitchOpenTime = localFeed.lastTwitchOpenTime > serverFeed.lastTwitchOpenTime
				? localFeed.lastTwitchOpenTime : serverFeed.lastTwitchOpenTime;
			mergedFeed.dailyTwitchOSNotificationTimes.AddRange(MergeOSNotificationTimes(
				mergedFeed.lastDailyTwitchId, localFeed, serverFeed));

			return mergedFeed;
		}

		private List<DateTime> MergeOSNotificationTimes(int lastDailyTwitchId, 
			ITwitcherUserFeed localFeed, ITwitcherUserFeed serverFeed)
		{
			// Each feed's notification list is keyed by the daily twitch id it implies,
			// lastDailyTwitchId + index + 1, and only ids above the merged last id are kept, with
			// the earlier time winning on a clash. Example: local last id 5 with times [a, b] maps
			// to ids 6 and 7, and server last id 6 with [c] maps to id 7; the merged last id 6
			// drops id 6 and keeps the earlier of b and c for id 7.
			var dic = new Dictionary<int, DateTime>();
			//locals
			for (var i = 0; i < localFeed.dailyTwitchOSNotificationTimes.Count; i++)
			{
				var time = localFeed.dailyTwitchOSNotificationTimes[i];
				var twitchId = localFeed.lastDailyTwitchId + i + 1;
				if (twitchId > lastDailyTwitchId)
				{
					dic[twitchId] = time;
				}
			}
			//server
			for (var i = 0; i < serverFeed.dailyTwitchOSNotificationTimes.Count; i++)
			{
				var time = serverFeed.dailyTwitchOSNotificationTimes[i];
				var twitchId = serverFeed.lastDailyTwitchId + i + 1;
				if (twitchId > lastDailyTwitchId)
				{
					DateTime currentTime;
					if (!dic.TryGetValue(twitchId, out currentTime) || time < currentTime)
					{
						dic[twitchId] = time;
					}
				}
			}
			
			var resultTimes = new List<DateTime>(dic.Values);
			resultTimes.Sort(); // from earlier to later
			return resultTimes;
		}

		/// <summary>
		/// mergedFeed MUST BE NEW!
		/// </summary>
		private static void MergeFeedFromTo(ITwitcherUserFeed fromFeed, ITwitcherUserFeed toFeed, TwitcherUserFeed mergedFeed)
		{
			foreach (TwitcherUserFeed.Item fromItem in fromFeed.items)
			{
				if (mergedFeed.Contains(fromItem.id))
				{
					continue;
				}
				var serverItem = toFeed.items.Find(item => item.id == fromItem.id);
				if (serverItem == null)
				{
					mergedFeed.items.Add(fromItem);
				}
				else
				{
					// The new item carries only the id and the smaller of the two times.
					mergedFeed.items.Add(new TwitcherUserFeed.Item
					{
						id = fromItem.id,
						//greedy to get the badge update earlier
						time = Math.Min(fromItem.time, serverItem.time)
					});
				}
			}
		}
	}
}
