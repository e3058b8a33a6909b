/*
 * Shared base for the tracking commands. It holds the injected services and three helpers that
 * each subclass combines as needed before calling trackingService.Track. FillUserData dispatches
 * the gather signal with the call's appTracking object, which GatherAppTrackingData fills in
 * place. The other two helpers copy level and last-round values.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using strange.extensions.injector;

namespace Alsanor.Futurama
{
	public class TrackBase : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public GatherAppTrackingDataSignal gatherAppTrackingData { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		protected void FillUserData(TrackingCall trackingCall)
		{	
			gatherAppTrackingData.Dispatch(trackingCall.appTracking);
		}
		
		protected void FillLevelData(TrackingCall trackingCall)
		{
			// The current level is recorded both as a global index and as world/level progress.
			trackingCall.currentLevel = levelDataProvider.currentLevelProgress.ToInt();
			trackingCall.currentWorldLevel = levelDataProvider.currentLevelProgress;
			if( levelDataProvider.currentLevel != null )
			{
				trackingCall.currentLevelName = levelDataProvider.currentLevel.name;
				trackingCall.maxMoves = levelDataProvider.currentLevel.maxMoves;
			}
			else
			{
				// Without level data the name becomes "OutOfRange" plus the global index, for
				// example "OutOfRange57", and maxMoves is left unset.
				trackingCall.currentLevelName = "OutOfRange" + trackingCall.currentLevel;
			}
		}
		
		protected void FillRoundStats(TrackingCall trackingCall)
		{
			trackingCall.moves = lastRoundStatistics.moves;
			trackingCall.score = lastRoundStatistics.score;
			trackingCall.scoreWithoutLastHurrah = lastRoundStatistics.scoreWithoutLastHurrah;
			trackingCall.stars = lastRoundStatistics.stars;
			trackingCall.itemsBought = lastRoundStatistics.itemsBought;
			trackingCall.boostsUsed = lastRoundStatistics.boostsUsed;
			trackingCall.purchasedBoostsUsed = lastRoundStatistics.purchasedBoostsUsed;
			trackingCall.result = lastRoundStatistics.result;
			trackingCall.objectiveItemsRequired = lastRoundStatistics.objectiveItemsRequired;
			// The collected count is capped at the required count, so 12 collected of 10 required
			// is recorded as 10.
			trackingCall.objectiveItemsCollected = Math.Min(lastRoundStatistics.objectiveItemsCollected,lastRoundStatistics.objectiveItemsRequired);

			
			trackingCall.bulletsCreated = lastRoundStatistics.bulletsCreated;
			trackingCall.bombsCreated = lastRoundStatistics.bombsCreated;
			trackingCall.rainbowsCreated = lastRoundStatistics.rainbowsCreated;
			trackingCall.supersMerged = lastRoundStatistics.supersMerged;
			
			trackingCall.companionUsed = lastRoundStatistics.companionUsed;
			trackingCall.amountReshuffles = lastRoundStatistics.amountReshuffles;
			// A negative charge count is recorded as 0.
			trackingCall.movesCompanionCharged =  lastRoundStatistics.movesCompanionCharged <= 0 ? 0 : lastRoundStatistics.movesCompanionCharged;
			
			// The average is set only for a non-empty history, which avoids a division by zero
			// count.
			if(lastRoundStatistics.movesCompanionChargedHistory.Count > 0)
			{
				trackingCall.averageAmountMovesBeforeCompanion = lastRoundStatistics.movesCompanionChargedHistory.Sum() / lastRoundStatistics.movesCompanionChargedHistory.Count;
			}
			
			// The division runs only for a positive required charge, so a zero divisor leaves the
			// field unset.
			if(lastRoundStatistics.companionRequiredCharge > 0)
			{
				trackingCall.possibleAmountCompanionCharges = lastRoundStatistics.companionTotalCharge / lastRoundStatistics.companionRequiredCharge;
			}
			
			
			trackingCall.cascadesStats = new TrackingCall.Stats(lastRoundStatistics.cascadesHistory);
			trackingCall.possibleMovesStats = new TrackingCall.Stats(lastRoundStatistics.possibleMovesHistory);
		}
	}
}
