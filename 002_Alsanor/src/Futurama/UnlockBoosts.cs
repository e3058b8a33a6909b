/*
 * Marks boosts as unlocked for the furthest progress reached. It takes the later of the current
 * world and level and the user's highest, and asks the boost config which boosts are unlocked
 * there. Each boost's unlock marker is added to the user's normal progress markers only if it is
 * not already set.
 */
using UnityEngine;

namespace Alsanor.Futurama 
{
	public class UnlockBoosts : strange.extensions.command.impl.Command 
	{
		public UnlockBoosts(){}

		[Inject] public ISettings settings { get; set; }
		[Inject] public IUser user { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }

        public override void Execute () 
        {
			Progress currentProgress = new Progress { world = levelDataProvider.currentWorldIndex, level = levelDataProvider.currentLevelIndex };
			Progress highestProgress = new Progress { world = user.highestWorldIndex, level = user.highestLevelIndex };
			// Uses the Progress > operator; when the two are equal, highestProgress is chosen.
			Progress final = (currentProgress > highestProgress) ? currentProgress : highestProgress;
			Log.Info(string.Format("CHECKING BOOST UNLOCK FOR WORLD {0} LEVEL {1}", final.world, final.level));
				var boosts = boostsConfig.GetUnlockedBoosts(final.world, final.level);
				foreach(BoostConfig boost in boosts) {
					string markerForBoostunlock = ProgressMarkerHelper.GetMarkerForBoostUnlocked(boost.type);
					if(!user.progressMarkers.IsSetInNormal(markerForBoostunlock)) {
						Log.Info("SET NEW UNLOCK: " + markerForBoostunlock);
						user.progressMarkers.AddToNormal(markerForBoostunlock);
					}
				}
		}
	}
}
