/*
 * Schedules local OS notifications according to the user's toggles. These are a lives-refilled
 * alert when below max lives, a fixed series of inactivity reminders, one daily-twitch notice
 * shifted out of quiet hours, and a notice for the next future level release. Texts come from the
 * localization service, most through GetText's "notification_loggedout_" prefix.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using System.Linq;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class SetNotifications : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public ISettings settings { get;set;}
		[Inject] public ILives lives { get;set;}
		[Inject] public INotificationService notifications { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public IFacebookService facebook { get; set; }
		[Inject] public ITwitcherUserFeed twitcherUserFeed {get;set;}
		[Inject] public ITwitcherConfig twitcherConfig {get;set;}
		[Inject] public ITwitcherFeedDataService twitcherFeedDataService {get;set;}


		public override void Execute ()
		{
			if(user.hasFullLivesNotification && user.lives < lives.maxLives)
			{
				SetLivesRefilledNotification();
			}
			if(user.hasReminderNotifications)
			{
				SetReminderNotifications();
			}
			if (user.hasTwitcherNotifications && user.hasStoryEnabled)
			{
				SetTwitcherNotification();
			}
			if(user.hasNewLevelsAvailableNotification)
			{
				Settings.ReleaseDates.LevelRelease nextRelease = settings.releaseDates.GetNextReleaseInfo();
				// Only a release still in the future is scheduled, and its date is converted to
				// local time for the notification.
				if(nextRelease!=null && nextRelease.releaseDate > Time.UtcNow())
				{
					SetNewLevelsAvailableNotification(nextRelease.releaseDate.ToLocalTime());
				}
			}
		}

		void SetLivesRefilledNotification()
		{
			string headline = localizationService.GetText("notification_action");
			string text = GetText("livesrefilled");
			int now = ThreadSafe.Time.EpochTime();
			// Requires a pending life with its timer still running; otherwise no notification is
			// added.
			if (user.lives < lives.maxLives && user.nextLifeAt > now)
			{
				int nextLastRefillSeconds = user.nextLifeAt - now;
				int missingLives = lives.maxLives - user.lives - 1;
				// Each life beyond the next one takes a full refill period. With a maximum of 5, 2
				// held, 1800 s per life and 600 s to the next, this gives 2 × 1800 + 600 = 4200 s,
				// and the notification is set one second after that.
				int totalRefillSeconds = missingLives * lives.livesRefillTimeSeconds + nextLastRefillSeconds;
				if (user.lastMatchAt + lives.livesRefillTimeSeconds > now)
				{
					nextLastRefillSeconds = Math.Max(user.lastMatchAt + settings.livesRefillTimeSeconds - now + 60, nextLastRefillSeconds);
				}
				DateTime refillTime = Time.Now().AddSeconds(totalRefillSeconds + 1);
				notifications.AddNotification(headline, text, refillTime);
			}
		}

		void SetNewLevelsAvailableNotification(DateTime date)
		{
			string headline = localizationService.GetText("notification_action");
			string text = GetText("newlevelsavailable");
			notifications.AddNotification(headline, text, date);
		}

		void SetReminderNotifications()
		{
			// Ten reminders, each measured from now; days past 30 reuse the noactivity_30 text.
			int[] reminderDays = new[] {1,3,7,14,30,60,90,120,150,180};
			foreach (int reminderDay in reminderDays)
			{
				string headline = localizationService.GetText("notification_action");
				int reminderIndex = reminderDay <= 30 ? reminderDay : 30;
				string text = GetText("noactivity_" + reminderIndex);

				// Each reminder fires one hour before a whole day: day 1 fires after 23 hours and
				// day 3 after 71.
				int reminderHour = (reminderDay * 24) - 1;
				DateTime reminderTime = Time.Now().AddHours(reminderHour);
				notifications.AddNotification(headline, text, reminderTime);
			}
		}

		void SetTwitcherNotification ()
		{
			// Previously stored times are cleared first, so the list holds at most the
			// notification scheduled below.
			twitcherUserFeed.dailyTwitchOSNotificationTimes.Clear();

			if (twitcherUserFeed.nextDailyTwitchTime != DateTime.MaxValue)
			{
				DailyTwitch nextDailyTwitch = twitcherConfig.GetNextDailyTwitchIfAvailable(twitcherUserFeed.lastDailyTwitchId, user.levelProgress);
				if (nextDailyTwitch != null)
				{
					// The delay is uniform between the min and max hours: 2 and 6 with a random
					// value of 0.5 give 4 hours.
					float randomTimeSpan = settings.twitcher.delayOSNotificationMinHours + SeededRandom.NextFloat() * 
						(settings.twitcher.delayOSNotificationMaxHours - settings.twitcher.delayOSNotificationMinHours);
					var notificationDate = Time.Now().AddHours(randomTimeSpan);

					float notifcationTime = notificationDate.Hour;
					float noNotificationFromHour = settings.noNotificationFromHour % 24;
					float noNotificationToHour = settings.noNotificationToHour % 24;

					// Quiet hours that wrap past midnight, like 18 to 6, start at a negative hour; a notification within them is moved later by their length, past their end.
					if (noNotificationToHour < noNotificationFromHour)
					{
						noNotificationFromHour -= 24;
					}
					// With quiet hours from 22 to 7, the start becomes -2. A 23:00 time matches
					// the second range (22 to 31) and moves 9 hours later, to 08:00.
					if ((notifcationTime >= noNotificationFromHour && notifcationTime < noNotificationToHour)
						|| (notifcationTime >= noNotificationFromHour+24 && notifcationTime < noNotificationToHour+24)
					)
					{
						notificationDate = notificationDate.AddHours(noNotificationToHour - noNotificationFromHour);
					}

					string headline = localizationService.GetText("notification_twitcher_title");
					string twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", nextDailyTwitch.author));
					string twitch = localizationService.GetText(string.Format("twitch_{0}", nextDailyTwitch.id));
					string text = localizationService.GetText("notification_twitcher_format", twitcherName, twitch);
					notifications.AddNotification(headline, text, notificationDate);

					twitcherUserFeed.dailyTwitchOSNotificationTimes.Add(notificationDate);

					Log.InfoFormat("SCHEDULED TWITCHER NOTIFICATION Time:{0} Content:{1}", notificationDate, text);
				}
			}

			// Saves and syncs the feed even when nothing was scheduled, which persists the cleared
			// list.
			twitcherFeedDataService.SaveAndSync();
		}

		string GetText(string textId)
		{
			var localizationId = "notification_loggedout_" + textId;
			return localizationService.GetText(localizationId);
		}
	}
}
