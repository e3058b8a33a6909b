/*
 * Grants a collection's rewards only when the collection is complete. It re-checks completion
 * against the user's unlocked cards and applies each reward to the user's data. It then calls
 * RemoveUnlockedCard for every card of the collection, dispatches a Reward tracking call and
 * requests a save. When the collection is not complete, nothing changes and nothing is saved.
 * During a DoubleCollectionRewards event, currency, boosts and unlimited lives are doubled, and
 * Card rewards queue two cards instead of one. Cards granted here are only queued in cardsToClaim.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class ClaimCollectionRewards : Command
    {
        public ClaimCollectionRewards() { }

        [Inject]
        public string collectionId { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public AddCardToCollectionSignal addCardSignal { get; set; }

        [Inject]
        public TrackCollectionsSignal trackCollectionsSignal { get; set; }

        [Inject]
        public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            Collection collection = collections.GetCollection(collectionId);
            // Completion is recomputed here rather than taken from the caller, so a claim on an
            // incomplete collection does nothing.
            var isCompleted = collections.IsCompleted(user.collectionsData.unlockedCards, collection);
            var isDoubleRewardsEventActive = events.currentEventType == EventTypeId.DoubleCollectionRewards;

            Log.DebugFormat("Collection {0} completed: {1}", collectionId, isCompleted);
            if (isCompleted)
            {
                // rewardExtraCard is set to 1 by an ExtraCard reward further down. A bonus earned
                // on one claim therefore pays out on the next completed claim as one extra
                // Common-or-higher card, queued before that claim's own rewards.
                if (user.collectionsData.rewardExtraCard > 0)
                {
                    // The predicate is true for ids that are duplicates or are already waiting in
                    // cardsToClaim.
                    Collection.Card card = collections.GetRandomCardInTierOrAbove(Collection.Card.Tier.Common, (string cardId) => { return collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId); });
                    user.collectionsData.cardsToClaim.Add(card.id);
                }

                foreach (Collection.Reward reward in collection.rewards)
                {
                    Log.DebugFormat("Reward {0} amount {1}", reward.type, reward.amount);
                    switch (reward.type)
                    {
                        case Collection.Reward.Type.Currency:
                            // Example: a reward of 50 adds 50, or 100 while the double rewards
                            // event runs.
                            user.currency += !isDoubleRewardsEventActive ? reward.amount : 2 * reward.amount;
                            break;
                        case Collection.Reward.Type.ExtraLife:
                            // The value is set, not added, so claiming two ExtraLife rewards still
                            // leaves it at 1.
                            user.collectionsData.rewardExtraLives = 1;
                            break;
                        case Collection.Reward.Type.BarExtension:
                            user.collectionsData.hasRewardBarExtension = true;
                            break;
                        case Collection.Reward.Type.Boosts:
                            user.GetBoostData(reward.boostType).amount += !isDoubleRewardsEventActive ? reward.amount : 2 * reward.amount;
                            break;
                        case Collection.Reward.Type.Card:
                            int rewardCards = !isDoubleRewardsEventActive ? 1 : 2;
                            for (int i = 0; i < rewardCards; ++i)
                            {
                                Collection.Card card = collections.GetRandomCardInTierOrAbove(reward.cardTier, (string cardId) => { return collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId); });
                                user.collectionsData.cardsToClaim.Add(card.id);
                            }
                            break;

                        case Collection.Reward.Type.ExtraCard:
                            user.collectionsData.rewardExtraCard = 1;
                            break;
                        case Collection.Reward.Type.UnlimitedLives:
                            // The amount is multiplied by 60 after any doubling: 30 dispatches
                            // 1800, or 3600 during the event.
                            beginUnlimitedLives.Dispatch((!isDoubleRewardsEventActive ? reward.amount : 2 * reward.amount) * 60);
                            break;
                        case Collection.Reward.Type.Ship:
                            user.shipData.unlockedShipSkins.Add(reward.shipId);
                            // The count passed is taken after the Add, so it includes this ship.
                            TrackObtainingShip(reward.shipId, user.shipData.unlockedShipSkins.Count);
                            break;
                        case Collection.Reward.Type.ArtGallery:
                            // Ensure keeps a character unlocked by a second claim from
                            // appearing twice.
                            user.unlockedArtGalleryCharacters.Ensure(reward.characterId);
                            break;

                    }
                }

                // Every card in the collection is passed to RemoveUnlockedCard only after all
                // rewards are applied, and completion was computed before this step.
                for (int i = 0; i < collection.cards.Count; i++)
                {
                    user.collectionsData.RemoveUnlockedCard(collection.cards[i].id);
                }

                TrackCompletionReward(collection.id);

                // false asks SaveUserSignal for a non-immediate save, whereas UpdateCardOffers and
                // UpdateCollectionTimer pass true.
                var saveImmediately = false;
                saveUser.Dispatch(saveImmediately);
            }
        }

        private void TrackCompletionReward(string completedCollectionId)
        {
            // claimCollection flags this tracking call as a reward claim, and st1 carries the
            // collection id.
            var trackCollectionsCall = new TrackingCall.CollectionsData()
            {
                data = new Dictionary<string, object>() {
                    { "type", "Reward" },
                    { "st1", completedCollectionId },
                },
                claimCollection = true
            };
            trackCollectionsSignal.Dispatch(trackCollectionsCall);
        }

        private void TrackObtainingShip(ShipId shipId, int shipsUnlockedCount)
        {
            var data = new Dictionary<string, object> {
                { "st1", "Obtain" },
                { "st2", "Collections" },
                { "st3", shipId.ToString() },
                { "ei1", shipsUnlockedCount },
            };
            trackingService.TrackEvent("Ship", data);
        }
    }
}
