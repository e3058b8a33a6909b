/*
 * Fills the injected app-tracking record in place with a snapshot of the player's state, so the
 * code that dispatched it can read the fields afterwards. TrackBase.FillUserData dispatches it
 * with a tracking call's appTracking for this purpose. Execute copies plain user values and looks
 * up the name of the highest level reached. It then adds a reason taken from the screen history
 * and a per-level difficulty modifier from the adaptive-difficulty settings.
 */
using System;
using System.Linq;
using strange.extensions.command.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class GatherAppTrackingData : Command
	{
		[Inject]
		public TrackingCall.AppTrackingData appTracking { get; set; }

		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public IGeneral general { get; set; }
		
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }
		
		[Inject]
		public ISettings settings { get; set; }
		
		[Inject]
		public ICollections collections { get; set; }
		
		public override void Execute()
		{
			appTracking.configVersion = general.configVersion;
			appTracking.currency = user.currency;
			appTracking.lives = user.lives;
            // Story enabled gives 1, disabled gives 0.
            appTracking.reader = (user.hasStoryEnabled == false) ? 0 : 1;
			appTracking.language = user.language;
			// A negative progress value is clamped to 0.
			appTracking.maxLevel = Math.Max(0, user.levelProgress.ToInt());
			appTracking.maxWorldLevel = user.levelProgress;
			
			// maxLevelName is cleared only when the world index is out of range. With a valid
			// world but no played or valid level, the field keeps the value the injected record
			// already had.
			if(user.highestWorldIndex >= 0 && user.highestWorldIndex < levelDataProvider.worlds.Count)
			{
				string levelset = levelDataProvider.worlds[ user.highestWorldIndex ];
				var levelIndexTable = levelDataProvider.GetLevelIndexTable( levelset );
				
				if(user.hasPlayed && user.highestLevelIndex > -1 && user.highestLevelIndex < levelIndexTable.Count)
				{
					appTracking.maxLevelName = levelIndexTable[user.highestLevelIndex].name;
				}
			}
			else
			{
				appTracking.maxLevelName = string.Empty;
			}
			
			appTracking.reason = GetReason();
			appTracking.adaptiveDifficultyGlobalModifier = user.companionChargeMultiplier;
			appTracking.adaptiveDifficultyLevelModifier = GetLevelAdaptiveDifficultyModifier();
			appTracking.collectionProgress = collections.GetPeriodProgress(user.collectionsData.roundsPlayedInPeriod);
		}
		
		private string GetReason()
		{
			string reason = string.Empty;
			
			if( uiFlow.screenStackHistory != null && uiFlow.screenStackHistory.Count > 0)
			{
				var screenStack = uiFlow.screenStackHistory;
				
				// The history is walked from its newest entry back, and the first entry matching
				// any keyword decides the reason. Within one entry the tests run in this order,
				// and matching ignores case, so "BoostWorldMap" yields "booster". If nothing
				// matches, the reason stays empty.
				for(int i = screenStack.Count - 1; i >= 0; i--)
				{
					var view = screenStack[i];
					
					if(view.ToLower().Contains("boost"))
					{
						reason = "booster";
					} 
					else if(view.ToLower().Contains("worldmap"))
					{
						reason = "World";
					} 
					else if(view.ToLower().Contains("extramoves"))
					{
						reason = "out_of_moves";
					} 
					else if(view.ToLower().Contains("addlives"))
					{
						reason = "out_of_life";
					}
					
					if(reason != string.Empty)
					{	
						break;
					}
				}
			}
			
			return reason;
		}

		
		private float GetLevelAdaptiveDifficultyModifier()
		{
			// Outside the configured startingAt..endingAt range of level progress, the modifier is
			// 0.
			if(settings.adaptiveDifficulty.startingAt > levelDataProvider.currentLevelProgress || levelDataProvider.currentLevelProgress > settings.adaptiveDifficulty.endingAt)
			{
				return 0;
			}

			var globalModifier = settings.adaptiveDifficulty.GetGlobalModifier(levelDataProvider.currentLevelProgress);
			float attemptAverage = user.GetAverageLevelAttempts(settings.adaptiveDifficulty.amountTriesForAverage);
			var levelModifier = settings.adaptiveDifficulty.GetLevelModifier(attemptAverage);
			// A missing global or level modifier also gives 0.
			if(globalModifier == null || levelModifier == null)
			{
				return 0;
			}
			var modifiers = levelModifier.GetModifiers(globalModifier, attemptAverage);
			// The attempt count from the last history entry indexes the modifiers and is capped at
			// the last slot. For example, 5 attempts with 3 modifiers reads index 2.
			int attempts = Math.Min(user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1], modifiers.Length - 1);
			return modifiers[attempts];
		}
		
	}
}
