/*
 * Keeps the active offers from config sorted by start time, along with the offer and bundle
 * currently chosen. Update replaces the list and checks it. GetOffer then picks the first offer
 * that is running at a given UTC time and whose count in the history is below its limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class Offers : IOffers
    {
        public Offers ()
        {
            offers = new List<OfferData> ();
        }

        public OfferData currentOffer
        {
            get;
            set;
        }

        public ShopBundle currentBundle
        {
            get;
            set;
        }

        public bool offerAvailable
        {
            get
            {
                // True only when both an offer and a bundle are set; Clear resets both, while
                // Update leaves them as they are.
                return currentOffer != null && currentBundle != null;
            }
        }

        public List<OfferData> offers
        {
            get;
            private set;
        }

        public void Clear ()
        {
            currentOffer = null;
            currentBundle = null;
        }

        public OfferData GetOffer (DateTime nowUTC, Progress userHighestWorldLevel, Dictionary<string, int> offerHistory)
        {
            // Start and end are both exclusive, and an id missing from offerHistory counts as
            // available. Example: with a limit of 2, a history count of 1 keeps the offer and a
            // count of 2 skips it.
            return offers.Find (item => item.start < nowUTC && item.end > nowUTC && (!offerHistory.ContainsKey (item.id) || offerHistory [item.id] < item.limit));
        }

        public void Update (JSONNode offerData)
        {
            offers.Clear ();
            offers = offerData.ToList<OfferData> (dict => new OfferData (dict), "{0}");
            CleanSortAndVerifyOffers ();
            Log.InfoFormat ("OFFERS : FOUND {0} OFFER(S) IN CONFIG", offers.Count);
        }

        private void CleanSortAndVerifyOffers ()
        {
            offers = offers.Where (x => x.active).ToList<OfferData> ();
            offers.Sort ((x, y) => x.start.CompareTo (y.start));
            DateTime previousEndDate = DateTime.MinValue;
            bool isValid = true;
            foreach (var offer in offers) {
                Log.DebugFormat ("OFFERS : VERYFING OFFER {0} START = {1} END = {2}", offer.id, offer.start, offer.end);
                // Offers sorted by start must not overlap. If an offer starts before the previous
                // one ends, the whole list is rejected and no offers remain. A start equal to the
                // previous end passes.
                if (offer.start < previousEndDate) {
                    Log.ErrorFormat ("OFFERS : FAILED VERIFICATION FOR OFFER ID {0} STARTING {1} > {2}", offer.id, offer.start, previousEndDate);
                    isValid = false;
                    break;
                }
                if (!isValid) {
                    break;
                }
                previousEndDate = offer.end;
            }
            if (!isValid) {
                Log.Error ("OFFERS : VERIFICATION FAILED -> CLEARING OFFERS");
                offers.Clear ();
            }
        }
    }
}
