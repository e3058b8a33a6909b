/*
 * Offer store that is updated from JSON and can be cleared; it picks an offer from the UTC time,
 * the highest progress and an offer history map, and holds the current offer and bundle.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public interface IOffers
	{
		OfferData currentOffer{ get; set; }
		ShopBundle currentBundle{ get; set; }
		bool offerAvailable { get; }
		List<OfferData> offers{ get; }

		void Clear();
		OfferData GetOffer(DateTime nowUTC, Progress  userHighestWorldLevel, Dictionary<string, int> offerHistory);
		void Update(JSONNode offerData);

	}
}
