/*
 * Catches up on daily twitches whose OS notification times have passed. For each passed time it
 * adds the next available daily twitch stamped with that time, then appends any chain of reply
 * twitches a few minutes apart, clears the notification times and saves and syncs the feed. It
 * then schedules the next in-session twitch at a random delay from now, or pushes it to
 * DateTime.MaxValue when too few hours have passed, the unlock level is not reached or the level
 * lies in the disabled range.
 */
using strange.extensions.command.impl;
using System;
using Alsanor.ThreadSafe;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class ScheduleDailyTwitch : Command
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
		public ISettings settings { get; set; }

		public override void Execute()
		{
			DateTime now = Time.Now();
			bool shouldSave = false;
			foreach (DateTime criticalTime in userFeed.dailyTwitchOSNotificationTimes)
			{
				Log.InfoFormat("SCHEDULE DAILY TWITCH currentTime:{0} userFeed.dailyTwitchOSNotificationTime:{1}", now, criticalTime);
				if (now >= criticalTime)
				{
					DailyTwitch twitch = config.GetNextDailyTwitchIfAvailable(userFeed.lastDailyTwitchId, user.levelProgress);
					if (twitch != null)
					{
						userFeed.AddDailyTwitch(twitch.id, criticalTime);
						Log.InfoFormat("ADDING TWITCH {0} TO FEED", twitch.id);
					}
					// This is set even when no twitch was available, so passed notification times
					// are still cleared.
					shouldSave = true;
				}
			}

			if (shouldSave)
			{
				//add replies shortly after twitch
				while (true)
				{
					// The loop stops at the first twitch that is not a reply, or when none is
					// available; that twitch is left for later.
					DailyTwitch replyTwitch = config.GetNextDailyTwitchIfAvailable(userFeed.lastDailyTwitchId, user.levelProgress);
					if (replyTwitch == null || !replyTwitch.reply)
						break;

					int waitMinutes = SeededRandom.NextInt(1, 3);
					// Each reply is offset from userFeed.lastDailyTwitchTime rather than from now.
					userFeed.AddDailyTwitch(replyTwitch.id, userFeed.lastDailyTwitchTime.AddMinutes(waitMinutes));
					Log.InfoFormat("ADDING REPLY TWITCH {0} TO FEED", replyTwitch.id);
				}

				//cleanup times
				userFeed.dailyTwitchOSNotificationTimes.Clear();
				twitcherDataService.SaveAndSync();
			}

			int currentLevel = user.levelProgress.ToInt();

			if (now > userFeed.lastDailyTwitchTime.AddHours(settings.twitcher.newDailyTwitchAfterHours) &&
			    user.levelProgress >= new Progress(settings.twitcher.unlockLevel))
			{
				// The disabled range is half-open. With start 50 and end 60, level 55 is disabled
				// and level 60 gets a time again.
				if(currentLevel < settings.twitcher.disableDailyTwitchStartLevel ||
				   currentLevel >= settings.twitcher.disableDailyTwitchEndLevel)
				{
					userFeed.nextDailyTwitchTime = Time.Now().AddSeconds(SeededRandom.NextInt(
						settings.twitcher.delayInSessionMinSeconds,
						settings.twitcher.delayInSessionMaxSeconds));
				}
				else
				{
					userFeed.nextDailyTwitchTime = System.DateTime.MaxValue;
				}
			}
			else
			{
				userFeed.nextDailyTwitchTime = System.DateTime.MaxValue;
			}
		}
	}
}
