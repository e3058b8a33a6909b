/*
 * Decides whether interstitial ads should be shown, only preloaded, or skipped, and writes the
 * answer into the injected ReturnValue. Within the delay since the last impression the answer
 * stays None. Past it, a non-payer beyond the starting level gets LoadInterstitials, upgraded to
 * ShowInterstitials after more than one round this session.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class ShouldShowInterstitial : Command
	{
		
		public enum Result
		{
			None,
			ShowInterstitials,
			LoadInterstitials
		}
		
		[Inject]
		public ReturnValue<Result> result { get; set; }

		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }
		
		[Inject]
		public ISession session { get; set; }
		
		[Inject]
		public IInterstitialsService interstitialService { get; set; }
	

		public override void Execute()
		{
			result.value = Result.None;
			
			// The minutes are truncated. For example, 9.8 minutes becomes 9, which against a
			// 10-minute delay returns None.
			var minutesSinceLastImpression = (int)( Time.UtcNow() - interstitialService.lastImpression ).TotalMinutes;
			Log.InfoFormat("SHOULD SHOW INTERSTITIAL : MINUTES SINCE LAST IMPRESSION = {0}", minutesSinceLastImpression);
			
			if( minutesSinceLastImpression < settings.delayBetweenInterstitialsMinutes )
				return;
			

			// The player must be strictly past the starting level; being at it is not enough.
			bool reachedStartingLevel = user.levelProgress > settings.interstitialsStartingWorldLevel;
			bool isNonPayer = !trackingService.playerIsPayer;
			Log.InfoFormat("SHOULD SHOW INTERSTITIAL : HAS_REACHED_STARTING_LEVEL = {0}, IS_NON_PAYER = {1}", reachedStartingLevel, isNonPayer);
			
			if(reachedStartingLevel && isNonPayer)
			{
				result.value = Result.LoadInterstitials;
				
				bool hasSessionPassed = session.roundsPlayed > 1;
				if(hasSessionPassed)
				{
					result.value = Result.ShowInterstitials;
				}
			}
			
			Log.InfoFormat("SHOULD SHOW INTERSTITIAL : RESULT = {0}", result.value);
		}
	}
}
