/*
 * Unlocks the starter pack once, for a non-paying user who has not bought it and whose level
 * progress has reached pricing.starterPack.unlockLevel. It stamps the unlock time, saves and flags
 * the popup. Because the stamp is then nonzero, later runs take the else branch and clear the
 * popup flag.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class CheckForStarterPack : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public IPricing pricing {get;set;}
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		public override void Execute()
		{
			int progress = user.levelProgress.ToInt();
			
			if (user.starterPackUnlockTime == 0 && !trackingService.playerIsPayer && !user.hasBoughtStarterPack && progress >= pricing.starterPack.unlockLevel)
			{
				user.starterPackUnlockTime = ThreadSafe.Time.EpochTime();

				const bool resetCooldown = true;
				saveUser.Dispatch(resetCooldown);
				uiState.starterPack.showStarterPackPopup = true;
			}
			else
			{
				uiState.starterPack.showStarterPackPopup = false;
			}
		}
	}
}
