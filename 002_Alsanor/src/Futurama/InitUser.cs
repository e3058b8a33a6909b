/*
 * Loads the saved user at startup and applies it, then dispatches the event, unlimited-lives and
 * unlimited-boost checks and settles lives left over from the last match. A failed load, missing
 * data or an exception while applying data flags a wipe, which clears the Services.SBS request
 * cache. After that it grants the one-time starting currency and writes a tag file marking the
 * user as initialized. It then unlocks achievements already earned and applies frame rate, audio
 * and download preferences before dispatching event and offer updates.
 */
using strange.extensions.command.impl;
using System;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;
using Alsanor.Utils;
using Alsanor.Services.Identity;


namespace Alsanor.Futurama
{
	public class InitUser : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IUserDataService userDataService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public IAssetService assetService { get; set; }

		[Inject]
		public IAchievementsService achievementsService { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public UpdateEventsSignal updateEvents { get; set; }

		[Inject]
		public UpdateOffersSignal updateOffers { get; set; }

		[Inject]
		public CheckToAddLivesSignal checkToAddLives { get; set; }
	
		[Inject]
		public IContextView view { get; set; }
		
		[Inject]
		public ICollections collections { get; set; }
		
		[Inject]
		public CheckUnlimitedBoostSignal checkUnlimitedBoost { get; set; }
		
		[Inject]
		public CheckUnlimitedLivesSignal checkUnlimitedLives { get; set; }

		public override void Execute()
		{
			Timer.Mark("InitUser");

			JSONNode savedData = null;
			var shouldWipeAll = false;

			try
			{
				savedData = userDataService.LoadFromDisk();
			}
			catch (Exception e)
			{
				Log.Error ("INIT USER : LOADING USER DATA FROM DISK FAILED, EXCEPTION " + e, String.Empty);
				shouldWipeAll = true;
			}

			if (savedData != null)
			{
				// An exception from UpdateLocal or from any of the dispatched signals is treated
				// as corrupt local data.
				try {
					user.UpdateLocal(savedData);
					updateEvents.Dispatch();
					checkUnlimitedLives.Dispatch();
					checkUnlimitedBoost.Dispatch();
					CheckRefilledLives ();
				}
				catch (Exception e)
				{
					Log.Info("INIT USER : savedData = " + JSON.Serialize(savedData));
					Log.Info("INIT USER : EXCEPTION " + e);
					Log.Error("INIT USER : LOCAL USER DATA CORRUPTED", e.Message);

					shouldWipeAll = true;
				}
			}
			else
			{
				// The tag file is written at the end of every completed run, so a tag with no
				// saved data means data was lost.
				Log.Assert(!File.Exists(UserInitializedFilePath()), "INIT USER : USER INIT TAG FILE EXIST BUT USER DATA IS MISSING", String.Empty);

				// A new user starts with the full number of lives from settings.
				user.lives = settings.maxLives;

				shouldWipeAll = true;
			}

			if (shouldWipeAll)
			{
				Services.SBS.ClearRequestCache();
				// The warning is logged only when a tag exists, so clearing the cache on a true
				// first run stays silent.
				if (File.Exists(UserInitializedFilePath()))
				{
					Log.Warning("INIT USER : CLEARED SBS REQUEST CACHE", String.Empty);
				}
			}

			// Execute runs on every start, so this flag makes sure the starting currency is added
			// only once.
			if (!user.hasReceivedInitialCurrency)
			{
				user.currency += pricing.initialAmountCurrency;
				user.hasReceivedInitialCurrency = true;
			}

			SetUserInitializedTag();
			UpgradeAchievements();
			SetTargetFrameRate();
			audioService.SetUserPreferences(user.hasMusic, user.hasSound);
			if(settings.alternateMusicStartDate <= System.DateTime.Now)
			{
				audioService.UpdateDefaultAudio (MusicStreamId.WorldMap, AudioId.AlternateBGMusic);
			}
			assetService.downloadOnWIFIOnly = user.hasDownloadWIFIOnly;

			updateEvents.Dispatch();
			updateOffers.Dispatch();

			Timer.MarkEnd();
		}

		private void SetUserInitializedTag()
		{
			if (!File.Exists(UserInitializedFilePath()))
			{
				try
				{
					File.Create(UserInitializedFilePath()).Dispose();
				}
				catch (Exception e)
				{
					Log.ErrorFormat("INIT USER : FAILED TO CREAT USER INIT TAG FILE AT PATH {0} / EXCEPTION = {1}", UserInitializedFilePath(), e.Message);
				}
			}
		}

		private String UserInitializedFilePath()
		{
			return Path.Combine(StoragePaths.SecureStoragePath, "user_initialized");
		}

		/// <summary>
		/// If lives remain and the last match began less than one refill period ago, that match
		/// costs a life. For example, lastMatchAt 1000, refill 1800 and now 2500 give 2800 &gt;
		/// 2500, so a life is taken unless unlimited lives is active. At full lives the refill
		/// timer starts first. The result is written to disk, and lastMatchAt is cleared in every
		/// case, so a match is charged at most once.
		/// </summary>
		private void CheckRefilledLives ()
		{
			checkToAddLives.Dispatch();
			if (user.lastMatchAt > 0 && user.lives > 0 && (user.lastMatchAt + lives.livesRefillTimeSeconds) > Time.EpochTime())
			{
				if (user.lives == lives.maxLives)
				{
					user.nextLifeAt = Time.EpochTime() + lives.livesRefillTimeSeconds;
				}
				if (!user.IsUnlimitedLivesActive())
					user.lives--;

				user.didStartLevel = false;
				userDataService.WriteToDisk(user.ExportLocal());
			}
			user.lastMatchAt = 0;
		}

		private void UpgradeAchievements()
		{
			// The bound is exclusive of highestWorldIndex - 1. With highestWorldIndex 3 only
			// worlds 0 and 1 are checked, and mastery needs their total stars to reach the
			// maximum.
			for (int i = 0; i < user.highestWorldIndex - 1; i++)
			{
				achievementsService.Unlock (AchievementID.BeatenWorld (i));
				if (user.GetTotalStarsForWorld (i) >= user.GetMaxStarsForWorld (i))
				{
					achievementsService.Unlock (AchievementID.MasteryWorld (i));
				}
			}
			// The second check is > 1999, which means 2000 or more.
			int totalRounds = trackingService.totalRoundsPlayed;
			if (totalRounds >= 1729)
			{
				achievementsService.Unlock ("ACHIEVEMENT_ID_ROUNDS_1729");
			}
			if (totalRounds > 1999)
			{
				achievementsService.Unlock ("ACHIEVEMENT_ID_ROUNDS_2000");
			}
		}

		private void SetTargetFrameRate ()
		{
			// Low power mode halves the frame rate target.
			view.SetTargetFrameRate (user.hasLowPowerMode ? 30 : 60);
		}
	}
}
