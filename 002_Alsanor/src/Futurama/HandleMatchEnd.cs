/*
 * Settles a finished match. It records the result; a win stores score and stars and may advance
 * progress, while a loss may take a life. It then drives adaptive difficulty, collectibles,
 * achievements, saving and tracking, saving only after every user change and dispatching gameEnded
 * last; result and score arrive by injection from HandleMatchEndSignal's arguments.
 */
using Alsanor.ThreadSafe;
using strange.extensions.command.impl;
using Alsanor.Futurama.UI.Views;


namespace Alsanor.Futurama
{
	public class HandleMatchEnd : Command
	{
		[Inject] public LastRoundStatistics.Result result { get; set; }
		[Inject] public int score { get; set; }
		[Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject] public TrackSignal track { get; set; }
		[Inject] public TrackFunnelSignal trackFunnel { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public GameEndedSignal gameEnded { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public ILives lives { get; set; }
		[Inject] public UpdateAdaptiveDifficultySignal updateAdaptiveDifficulty { get; set; }
		[Inject] public IPregameBoost preGameBoost { get; set; }
		[Inject] public IAchievementsService achievementsService { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public HandleCollectiblesOnRoundEndSignal handleCollectiblesOnRoundEnd { get; set; }
		[Inject] public ISettings settings { get; set; }

		public override void Execute()
		{
			int worldIndex = levelDataProvider.currentWorldIndex;
			int levelIndex = levelDataProvider.currentLevelIndex;

			lastRoundStatistics.result = result;

			// True only when the played level is beyond the furthest progress stored for the user.
			bool firstTimeNewLevel = levelDataProvider.currentLevelProgress > user.levelProgress;
			bool endOfContentLevel = settings.releaseDates.endOfContent.Previous() == levelDataProvider.currentLevelProgress;
			lastRoundStatistics.wonForTheFirstTime = firstTimeNewLevel && result == LastRoundStatistics.Result.Won;

			if (result == LastRoundStatistics.Result.Won)
			{
				int stars = levelDataProvider.currentLevel.GetStarsForScore(score);
				lastRoundStatistics.score = score;
				lastRoundStatistics.stars = stars;

				user.SetScore(worldIndex, levelIndex, score);
				user.SetStars(worldIndex, levelIndex, stars);

				if (firstTimeNewLevel)
				{
					// Progress moves only forward, to the level just won, so replaying an earlier
					// level never lowers it.
					user.levelProgress = new Progress(levelDataProvider.currentLevelProgress);
					user.isMaxLevelNew = true;
				}

				TrackFunnel();
			}

			else
			{
				//this may happen if the user pressed back during loading sequence of new level (could not be avoided)
				if (user.didStartLevel) 
				{
					// At full lives the refill timer is started from now before the life is taken;
					// below full, nextLifeAt is left untouched.
					if (user.lives == lives.maxLives)
					{
						user.nextLifeAt = Time.EpochTime() + lives.livesRefillTimeSeconds;
					}

					if (user.IsUnlimitedLivesActive() == false)
						user.lives = user.lives - 1;
				}
			}

			// Cleared on every result, so a later loss costs a life only if a new level start sets
			// it again.
			user.didStartLevel = false;

			// Adaptive difficulty and collectibles are handled only for a first-time level or the
			// end-of-content level; collectibles also need a win or a quit.
			if (firstTimeNewLevel || endOfContentLevel)
			{
				updateAdaptiveDifficulty.Dispatch(result);

				if (result == LastRoundStatistics.Result.Won || result == LastRoundStatistics.Result.Quit)
				{
					handleCollectiblesOnRoundEnd.Dispatch();
				}
			}

			user.lastMatchAt = 0;

			HandleAchievements(worldIndex, levelIndex);

			saveUser.Dispatch(false);
			track.Dispatch(TrackingCallId.EndOfRound);
			preGameBoost.Reset();
			gameEnded.Dispatch();
		}

		private void TrackFunnel()
		{
			int level = levelDataProvider.currentLevelProgress.ToInt();
			// Example: level 12 gives step 1250 named "level_12_won".
			int stepId = level * 100 + 50;
			string stepName = "level_" + level + "_won";

			trackFunnel.Dispatch(stepId, stepName);
		}

		private void HandleAchievements(int worldIndex, int levelIndex)
		{
			if (result == LastRoundStatistics.Result.Won)
			{
				if (user.GetTotalStarsForWorld(worldIndex) >= user.GetMaxStarsForWorld(worldIndex))
				{
					achievementsService.Unlock(AchievementID.MasteryWorld(worldIndex));
				}

				int worldLevelCount = ProgressHelper.LevelCountForWorld(worldIndex);
				// Beaten-world fires on winning the last level of the world: with 20 levels, that
				// is levelIndex 19.
				if (worldLevelCount == levelIndex + 1)
				{
					achievementsService.Unlock(AchievementID.BeatenWorld(worldIndex));
				}
			}
			else if (result == LastRoundStatistics.Result.Quit && worldIndex == 0 && levelIndex == 1)
			{
				achievementsService.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_1");
			}

			// These unlocks fire only when the total round count equals one of these exact values,
			// not when it passes them.
			switch (trackingService.totalRoundsPlayed)
			{
				case 1729:
					achievementsService.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_2");
					break;
				case 1999:
					achievementsService.Unlock("ACHIEVEMENT_ID_PLACEHOLDER_3");
					break;
			}
		}
	}
}
