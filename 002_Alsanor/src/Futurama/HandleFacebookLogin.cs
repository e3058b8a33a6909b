/*
 * Grants the one-time reward for logging in with Facebook: currency from settings plus the HotRod
 * ship skin if it is not yet owned. It then saves locally, hides the login popup, shows the reward
 * screen and persists Facebook data.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;


namespace Alsanor.Futurama
{
	public class HandleFacebookLogin : Command
	{
		[Inject] public IUser user { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public SaveUserSignal saveUser { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public HideFacebookPopupSignal hideFacebookPopup { get; set; }
		[Inject] public ITrackingService trackingService { get; set; }
		[Inject] public IFacebookService facebookService { get; set; }

		public override void Execute()
		{
			// The flag is set before any reward is given, so a second dispatch does nothing.
			if (user.recievedFacebookLoginReward == false)
			{
				user.recievedFacebookLoginReward = true;
				user.currency += settings.facebookLogin.currencyReward;

				if (!user.shipData.unlockedShipSkins.Contains(ShipId.HotRod))
				{
					user.shipData.unlockedShipSkins.Add(ShipId.HotRod);
					// The count is read after adding, so a user who had two skins reports 3.
					TrackObtainingShip(ShipId.HotRod, user.shipData.unlockedShipSkins.Count);
				}

				bool syncToSever = false;
				saveUser.Dispatch(syncToSever);
				hideFacebookPopup.Dispatch();
				managedViewEvent.Dispatch("!ShowReward");
				facebookService.SavePersistentData();
			}
		}

		private void TrackObtainingShip(ShipId shipId, int shipsUnlockedCount)
		{
			// st1 to st3 carry the action, source and ship name as strings, and ei1 carries the
			// unlocked-skin count, sent as a "Ship" event.
			Dictionary<string, object> dict = new Dictionary<string, object>
			{
				{ "st1", "Obtain" },
				{ "st2", "FacebookLogin" },
				{ "st3", shipId.ToString() },
				{ "ei1", shipsUnlockedCount }
			};

			trackingService.TrackEvent("Ship", dict);
		}
	}
}
