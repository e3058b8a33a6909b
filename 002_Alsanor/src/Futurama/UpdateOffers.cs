/*
 * Chooses the offer and shop bundle to show now. While an unbought starter pack's timer runs,
 * offers are cleared and nothing is chosen. Otherwise the offer found for the time, progress and
 * history gives a bundle id based on money spent and progress; a bundle the user already had
 * within this offer is kept, and an id missing from the shop drops the offer. The result is stored
 * in offers and user.offerBundleId, and an "Available" tracking event is sent.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class UpdateOffers : Command 
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IPricing pricing { get; set; }

		[Inject]
		public IOffers offers { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IShop shop { get; set; }

		public override void Execute()
		{
			DateTime nowUtc = Time.UtcNow();
			int now = Time.EpochTime(nowUtc);

			// The timer is in hours and is converted to seconds: an unlock at t with 48 hours
			// stays active until t + 172800.
			if (user.starterPackUnlockTime > 0 &&
				now < (user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600) &&
				!user.hasBoughtStarterPack)
			{
				Log.Info("UPDATE OFFERS : STARTER PACK ACTIVE -> IGNORING OFFERS");
				offers.Clear();
				user.offerBundleId = null;

				return;
			}

			OfferData currentOffer = offers.GetOffer(nowUtc, user.levelProgress, user.offerHistory);
			ShopBundle currentBundle = null;
			string usedBundleId = null;
			if (currentOffer != null)
			{
				usedBundleId = currentOffer.GetBundleId(trackingService.amountDollarsSpent, user.levelProgress);
				if (!String.IsNullOrEmpty(usedBundleId) && shop.shopBundles.ContainsKey(usedBundleId))
				{
					//stick to a bundle within offer if existing, do not change bundle throughout the time of the offer
					if (user.offerBundleId != null && currentOffer.ContainsBundleId(user.offerBundleId) && shop.shopBundles.ContainsKey(user.offerBundleId))
					{
						usedBundleId = user.offerBundleId;
						Log.InfoFormat("UPDATE OFFERS : USING PINNED BUNDLE ID = {0}", usedBundleId);
					}

					currentBundle = shop.shopBundles[usedBundleId];
					Log.InfoFormat("UPDATE OFFERS : CURRENT OFFER ID = {0} AND BUNDLE ID = {1}", currentOffer.id, currentBundle.id);

					trackingService.TrackEvent (
						"Offer",
						new System.Collections.Generic.Dictionary<string, object> { 
						{ "st1", "Available" }, 
						{ "st2", currentOffer.id },
						{ "st3", currentBundle.id } }
					);
				}
				else
				{
					//offer not available, e.g. because of IAP restriction
					currentOffer = null;
					usedBundleId = null;
				}
			}
			if (currentBundle == null)
			{
				Log.Info("UPDATE OFFERS : NO CURRENT OFFER AVAILABLE");
				user.offerBundleId = null;
			}

			offers.currentOffer = currentOffer;
			offers.currentBundle = currentBundle;
			user.offerBundleId = usedBundleId;
		}

	}
}
