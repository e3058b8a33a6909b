/*
 * Rolls the collection period over when it has run for periodHours. The first time a
 * MoreCardsPerDay event is seen in a period, it queues the extra cards the event grants for rounds
 * already played. It runs only past the collections unlock level with collectionsAvailable on, and
 * then always dispatches a save with true.
 */
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class UpdateCollectionTimer : Command
    {
        public UpdateCollectionTimer() { }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        public override void Execute()
        {
            if (user.levelProgress < collections.unlockWorldLevel || settings.abTests.collectionsAvailable == false) return;

            System.DateTime userNewNow = ThreadSafe.Time.Now();
            bool saveImmediately = false;
            if (userNewNow > user.collectionsData.periodStart.AddHours(collections.periodHours))
            {
                // The new period starts at the current time, not at the end of the previous
                // period.
                user.collectionsData.periodStart = userNewNow;
                user.collectionsData.roundsPlayedInPeriod = 0;
                saveImmediately = true;
            }

            if (events.currentEventType == EventTypeId.MoreCardsPerDay && !user.collectionsData.isEventPeriod)
            {
                user.collectionsData.isEventPeriod = true;

                // Returns tier-to-count pairs for the rounds played so far, and each count queues
                // that many cards of that tier or above.
                var cardsWon = collections.GetDiffForEventCardUnlockInfo(user.collectionsData.roundsPlayedInPeriod);
                foreach (var item in cardsWon)
                {
                    Collection.Card.Tier tierWon = item.Key;
                    int amountWonInTier = item.Value;
                    for (int i = 0; i < amountWonInTier; i++)
                    {
                        Collection.Card card = collections.GetRandomCardInTierOrAbove(tierWon, (string cardId) => { return collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId); });
                        user.collectionsData.cardsToClaim.Add(card.id);
                    }
                }

            }
            else if (saveImmediately)
            {
                // On a rollover without a fresh event start, the flag follows whether the event is
                // active now.
                user.collectionsData.isEventPeriod = events.currentEventType == EventTypeId.MoreCardsPerDay;
            }

            saveUser.Dispatch(true);
        }
    }
}
