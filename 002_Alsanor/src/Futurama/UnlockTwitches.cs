/*
 * Once the user reaches the twitcher unlock level, it picks at most one twitch to notify. That is
 * the first progress twitch when the feed is empty, else the last newly unlocked progress twitch
 * matching the current level, else a due daily twitch. Every progress twitch whose unlock level is
 * reached is added to the feed on each run regardless. The notification shows only with story and
 * twitcher notifications enabled, and the feed is always saved and synced.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class UnlockTwitches : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ITwitcherUserFeed userFeed { get; set; }

		[Inject]
		public ITwitcherConfig config { get; set; }

		[Inject]
		public ITwitcherFeedDataService twitcherDataService { get; set; }

		[Inject]
		public ShowTwitcherNotificationSignal showTwitcherNotification { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			if (this.user.levelProgress < new Progress(settings.twitcher.unlockLevel))
				return;

			TwitchBase showTwitch = null;
			// This must run before UnlockProgressTwitches, which fills the feed and would make the
			// empty-feed check fail.
			showTwitch = CheckForTwitcherUnlock();

			var unlockedProgressTwitches = UnlockProgressTwitches();
			if(showTwitch == null)
				showTwitch = GetProgressTwitchNotification(unlockedProgressTwitches);

			if(showTwitch == null)
				showTwitch = UnlockDailyTwitch();

			if(showTwitch != null && user.hasStoryEnabled && user.hasTwitcherNotifications)
				showTwitcherNotification.Dispatch(showTwitch);

			twitcherDataService.SaveAndSync();
		}

		private ProgressTwitch CheckForTwitcherUnlock()
		{
			ProgressTwitch result = null;
			// The first unlock also starts the daily clock: the last daily time becomes now, and
			// the next time stays MaxValue until ScheduleDailyTwitch sets one.
			if(this.user.levelProgress >= new Progress(settings.twitcher.unlockLevel) && userFeed.items.Count == 0)
			{
				result = config.progressTwitches[0];
				userFeed.lastDailyTwitchTime = Time.Now();
				userFeed.nextDailyTwitchTime = System.DateTime.MaxValue;
			}
			return result;
		}

		private List<ProgressTwitch> UnlockProgressTwitches()
		{
			List<ProgressTwitch> result = new List<ProgressTwitch>();
			foreach (ProgressTwitch t in config.progressTwitches)
			{
				if (t.unlockLevel <= user.levelProgress && !userFeed.Contains(t.id))
				{
					userFeed.Add(t.id, Time.Now());
					result.Add(t);
				}
			}
			return result;
		}

		private TwitchBase GetProgressTwitchNotification(List<ProgressTwitch> unlockedProgressTwitches)
		{
			TwitchBase result = null;
			// Scanning backwards returns the last match in config order.
			for (int i = unlockedProgressTwitches.Count - 1; i >= 0; --i)
			{
				var t = unlockedProgressTwitches[i];
				if (t.unlockLevel == levelDataProvider.currentLevelProgress)
				{
					result = t;
					break;
				}
			}
			return result;
		}

		DailyTwitch UnlockDailyTwitch()
		{
			DailyTwitch result = null;
			DailyTwitch t = config.GetNextDailyTwitchIfAvailable(userFeed.lastDailyTwitchId, user.levelProgress);
			DateTime now = Time.Now();
			if (t != null)
			{
				// A reply twitch is added even if the daily timer has not expired.
				if(userFeed.nextDailyTwitchTime < now || t.reply)
				{
					result = t;
					userFeed.AddDailyTwitch(result.id, now);
				}
			}
			return result;
		}
	}
}
