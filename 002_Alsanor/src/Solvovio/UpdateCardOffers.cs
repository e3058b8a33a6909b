/*
 * Refreshes the rotating card shop offers when the current offer period has ended or was never
 * set. A refresh resets the bought flags for the Rare, VeryRare and Legendary tiers and sets a new
 * end time from cardOffersPeriodHours. It then picks one card and one price per tier and saves
 * immediately. Each tier keeps a rotation history, so a card is not offered again until the tier's
 * eligible cards run out.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Solvovio
{
    public class UpdateCardOffers : Command
    {
        public UpdateCardOffers() { }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }


        public override void Execute()
        {
            DateTime dateTimeNow = Time.UtcNow();
            int epochTimeNow = Time.EpochTime(dateTimeNow);
            // An endEventEpoch of -1 or below means no offer has been generated yet.
            if (user.cardOffers.endEventEpoch > -1)
            {
                // The comparison is strict: with an end epoch of 1000, regeneration happens at
                // 1001, not at 1000.
                if (epochTimeNow > user.cardOffers.endEventEpoch)
                {
                    //event has ended, create new card offering
                    GenerateNewCardOffering();
                }
            }
            else
            {
                //end offering date is not set (e.g. user just starts game, no offers exist), set it
                GenerateNewCardOffering();
            }
        }

        private void GenerateNewCardOffering()
        {
            User.CardOffers cardOffers = user.cardOffers;
            cardOffers.boughtTiers = new Dictionary<Collection.Card.Tier, bool>() {
                { Collection.Card.Tier.Rare, false },
                { Collection.Card.Tier.VeryRare, false },
                { Collection.Card.Tier.Legendary, false }
            };

            DateTime dateTimeNow = Time.UtcNow();
            int epochTimeNow = Time.EpochTime(dateTimeNow);
            // Example: a 24-hour period sets the end 86400 seconds from now.
            user.cardOffers.endEventEpoch = epochTimeNow + (collections.cardOffersPeriodHours * 3600);

            AddNewCard(Collection.Card.Tier.Rare);
            AddNewCard(Collection.Card.Tier.VeryRare);
            AddNewCard(Collection.Card.Tier.Legendary);

            saveUser.Dispatch(true);
        }

        private void AddNewCard(Collection.Card.Tier tier)
        {
            var rotationList = user.cardOffers.rotationHistory[tier];
            // The code works on a copy of the history, which is written back once the new card is
            // added.
            var cardsInTier = new List<string>(rotationList);
            var filteredCards = collections
                .GetFilteredCardsInTier(tier, (Collection.Card card) =>
                {
                    var cardCollection = collections.GetCollection(card.collection);
                    // A card is eligible when its collection is unlocked for the user, the user
                    // has not unlocked the card, it is not in the tier's history and it is not
                    // waiting to be claimed.
                    return
                        cardCollection.unlockWorldLevel <= user.levelProgress &&
                        !user.collectionsData.unlockedCards.ContainsKey(card.id) &&
                        !cardsInTier.Contains(card.id) &&
                        !user.collectionsData.cardsToClaim.Contains(card.id);
                });

            Collection.Card newCard = null;
            if (filteredCards.Count == 0)
            {
                // Every eligible card has already been offered, so the history is emptied and the
                // filter runs again without it.
                cardsInTier.Clear();
                filteredCards = collections
                    .GetFilteredCardsInTier(tier, (Collection.Card card) =>
                    {
                        var cardCollection = collections.GetCollection(card.collection);
                        return
                            cardCollection.unlockWorldLevel <= user.levelProgress &&
                            !user.collectionsData.unlockedCards.ContainsKey(card.id) &&
                            !user.collectionsData.cardsToClaim.Contains(card.id);
                    });

                if (filteredCards.Count == 0)
                {
                    // With still no eligible card, the pick falls back to a predicate built from
                    // IsDuplicate alone.
                    newCard = collections.GetRandomCardInTier(tier, (string cardId) => { return collections.IsDuplicate(cardId); });
                }
                else
                {
                    // The predicate is true for ids outside filteredCards.
                    newCard = collections.GetRandomCardInTier(tier, (string cardId) => { return filteredCards.Find(c => c.id == cardId) == null; });
                }
            }
            else
            {
                newCard = collections.GetRandomCardInTier(tier, (string cardId) =>
                {
                    return filteredCards.Find(c => c.id == cardId) == null;
                });
            }
            user.cardOffers.currentCardOffers[tier] = newCard.id;
            user.cardOffers.currentPrices[tier] = GenerateRandomPrice(tier);

            cardsInTier.Add(newCard.id);
            user.cardOffers.rotationHistory[tier] = cardsInTier;
        }

        private int GenerateRandomPrice(Collection.Card.Tier tier)
        {
            //round down to a multiple of 10
            System.Random rand = new System.Random();

            int result = rand.Next(collections.cardOfferPriceRanges[tier].min, collections.cardOfferPriceRanges[tier].max);
            // Next excludes max, so the price is at least min and below max before rounding down,
            // as in 1234 becoming 1230.
            result = (result / 10) * 10;
            return result;
        }
    }
}
