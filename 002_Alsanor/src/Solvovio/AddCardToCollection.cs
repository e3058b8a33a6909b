/*
 * Records one card as unlocked for the user, then re-checks the card's collection. When that card
 * leaves the collection complete, it dispatches a completion tracking call. The unlock must happen
 * before the IsCompleted check so that the new card counts toward completion.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using static Alsanor.Futurama.TrackingCall;

namespace Alsanor.Solvovio
{
    public class AddCardToCollection : Command
    {
        public AddCardToCollection() { }

        [Inject]
        public Collection.Card card { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public TrackCollectionsSignal trackCollectionsSignal { get; set; }

        public override void Execute()
        {
            var collection = collections.GetCollection(card.collection);
            user.collectionsData.AddUnlockedCard(card.id);
            
            // This check runs after every add, so each add that leaves the collection complete
            // dispatches its own Complete event.
            var isCompleted = collections.IsCompleted(user.collectionsData.unlockedCards, collection);

            Log.Info("Add Card: " + card.id + " to Collection: " + collection.id + ". Is Complete: " + isCompleted);

            if (isCompleted)
            {
                TrackCompletion(collection.id);
            }
        }

        private void TrackCompletion(string completedCollectionId)
        {
            // completedCollection marks this call as a completion, while the claim call in
            // ClaimCollectionRewards sets claimCollection instead.
            var trackCollectionsCall = new CollectionsData()
            {
                data = new Dictionary<string, object>() {
                    { "type", "Complete" },
                    { "st1", completedCollectionId },
                },
                completedCollection = true
            };
            trackCollectionsSignal.Dispatch(trackCollectionsCall);
        }
    }
}
