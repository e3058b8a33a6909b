/*
 * Updates the per-level attempts history after a round and, when the conditions hold, moves
 * companionChargeMultiplier toward bands set in the adaptive difficulty settings. The history is
 * updated every round, but tutorial, boss and boosted rounds never close out a level entry. The
 * multiplier changes only from the configured starting world and level onward, with enough history
 * entries, on levels that are neither tutorial nor boss, and never after a boosted win. Wins lower
 * it toward minValue or averageValue, scaled by moves left, and losses raise it toward maxValue or
 * averageValue.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class UpdateAdaptiveDifficulty : Command 
	{
		/// <summary>
		/// Even a win with no moves left multiplies the value by 0.99.
		/// </summary>
		private const float GLOBAL_MODIFIER_BASE_FACTOR = 0.99f;

		[Inject]
		public LastRoundStatistics.Result result { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITutorialList tutorialList { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		public override void Execute()
		{
			bool isTutorialLevel = tutorialList.HasTutorial(levelDataProvider.currentLevel.name);
			bool isBossLevel = levelDataProvider.currentLevel.hasBoss;

			bool usedBoosts = GetUsedBoosts();
			bool shouldUpdateTriesHistory = !isBossLevel && !isTutorialLevel && !usedBoosts;
			UpdateTriesHistory(shouldUpdateTriesHistory);

			bool minWorldConditionFulfilled = settings.adaptiveDifficulty.globalStartingAt.world <= levelDataProvider.currentWorldIndex;
			// The level bound applies only in the starting world. With a start of world 2, level
			// 5, world 3 level 0 passes, but world 2 level 3 fails.
			bool minLevelConditionFulfilled = settings.adaptiveDifficulty.globalStartingAt.world < levelDataProvider.currentWorldIndex || settings.adaptiveDifficulty.globalStartingAt.level <= levelDataProvider.currentLevelIndex;
			bool reachedNecessaryLevel = minWorldConditionFulfilled && minLevelConditionFulfilled;

			// Count includes the open entry for the level in progress.
			bool hasEnoughTries = user.levelAttemptsHistory.Count >= settings.adaptiveDifficulty.globalAmountTriesForAverage;

			if (reachedNecessaryLevel &&
				hasEnoughTries &&
				!isTutorialLevel &&
				!isBossLevel &&
				(!usedBoosts || result != LastRoundStatistics.Result.Won)) // user cannot cheat by using a boost
			{ 
				AdjustCompanionChargeMultiplier();
			}

			string logString = "UpdateAdaptiveGameplay :: triesAmount [ ";
			foreach (int val in user.levelAttemptsHistory)
			{
				logString += val + " ";
			}
			Log.Debug(logString + "]");
		}

		private bool GetUsedBoosts()
		{
			bool usedIngameBoost = false;
			foreach (var boostUsage in lastRoundStatistics.boostsUsed.Values)
			{
				usedIngameBoost |= boostUsage > 0;
			}

			// Buying extra moves counts as using a boost.
			return lastRoundStatistics.extraMovesBought > 0 ? true : usedIngameBoost;
		}

		/// <summary>
		/// The last entry counts attempts on the current level, and at least one entry must exist.
		/// A loss increments it. A clean win increments it, opens a new 0 entry and trims the
		/// oldest so that at most triesHistoryMaxLength closed entries remain: [2,3,1] with max 2
		/// becomes [2,3,2,0] and then [3,2,0]. Any other win resets the entry to 0 without
		/// recording it.
		/// </summary>
		private void UpdateTriesHistory(bool shouldBeSaved)
		{
			if (result == LastRoundStatistics.Result.Won)
			{
				if (shouldBeSaved)
				{
					//count the winning attempt
					user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1]++;

					//start a new entry for the next level
					user.levelAttemptsHistory.Add(0);
					//remove oldest element if exceeding max length
					while (user.levelAttemptsHistory.Count > settings.adaptiveDifficulty.triesHistoryMaxLength + 1)
					{
						user.levelAttemptsHistory.RemoveAt(0);
					}
				}
				else
				{
					//reset counter for level attempts
					user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1] = 0;
				}
			}
			else if (result == LastRoundStatistics.Result.Lost)
			{
				//increase level attempts axis value
				user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1]++;
			}
		}

		private void AdjustCompanionChargeMultiplier()
		{
			float averageAmountOfTries = user.GetAverageLevelAttempts(settings.adaptiveDifficulty.globalAmountTriesForAverage);
			// An average of zero skips all changes.
			if (averageAmountOfTries > 0)
			{
				Log.Debug("UpdateAdaptiveGameplay :: averageAmountOfTries = " + averageAmountOfTries);

				var globalModifier = settings.adaptiveDifficulty.GetGlobalModifier(levelDataProvider.currentLevelProgress);
				Log.Debug("UpdateAdaptiveGameplay :: globalModifier = " + globalModifier);

				if (globalModifier == null)
				{
					Log.Warning(string.Format("ADAPTIVE DIFFICULTY: COULD NOT FIND GLOBAL MODIFIER FOR {0}", levelDataProvider.currentLevelProgress), String.Empty);
					return;
				}

				var strategy = settings.adaptiveDifficulty;
				float previousValue = user.companionChargeMultiplier;

				if (result == LastRoundStatistics.Result.Won)
				{
					//don't use max moves if no requirement is set
					float fractionMovesLeft = (float)(levelDataProvider.currentLevel.maxMoves - lastRoundStatistics.moves) / (float)(levelDataProvider.currentLevel.maxMoves <= 0 ? 1 : levelDataProvider.currentLevel.maxMoves);
					fractionMovesLeft = Math.Max(0f, fractionMovesLeft);

					Log.Debug("UpdateAdaptiveGameplay :: fractionMovesLeft = " + fractionMovesLeft);

					// Both steps can apply in order. Below minTries it shrinks toward minValue,
					// then below maxTries it shrinks toward averageValue: 1.2 × (0.99 − 0.2 ×
					// 0.25) = 1.128, floored at averageValue.
					if (user.companionChargeMultiplier > strategy.minValue && averageAmountOfTries < globalModifier.minTries)
					{
						float resultValueMin = user.companionChargeMultiplier * (GLOBAL_MODIFIER_BASE_FACTOR - globalModifier.wonModifierOut * fractionMovesLeft);
						user.companionChargeMultiplier = Math.Max(resultValueMin, strategy.minValue);
					}
						
					if (user.companionChargeMultiplier > strategy.averageValue && averageAmountOfTries < globalModifier.maxTries)
					{
						float resultValueAverage = user.companionChargeMultiplier * (GLOBAL_MODIFIER_BASE_FACTOR - globalModifier.wonModifierIn * fractionMovesLeft);
						user.companionChargeMultiplier = Math.Max(resultValueAverage, strategy.averageValue);
					}
				}
				else if (result == LastRoundStatistics.Result.Lost)
				{
					// Losses mirror this. Above maxTries it grows by lostModifierOut, capped at
					// maxValue. Below averageValue with more than minTries it grows by
					// lostModifierIn, capped at averageValue.
					if (user.companionChargeMultiplier < strategy.maxValue && averageAmountOfTries > globalModifier.maxTries)
						user.companionChargeMultiplier = Math.Min(user.companionChargeMultiplier * globalModifier.lostModifierOut, strategy.maxValue);
					if (user.companionChargeMultiplier < strategy.averageValue && averageAmountOfTries > globalModifier.minTries)
						user.companionChargeMultiplier = Math.Min(user.companionChargeMultiplier * globalModifier.lostModifierIn, strategy.averageValue);
				}
				Log.Debug(string.Format("UpdateAdaptiveGameplay :: companionChargeMultiplier {0} = > {1}" , previousValue, user.companionChargeMultiplier));
			}
		}
	}
}
