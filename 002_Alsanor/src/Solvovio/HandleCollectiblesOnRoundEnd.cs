/*
 * Runs at the end of a round to count the round toward the current collection period. When the new
 * count hits an unlock threshold, it queues one or two random cards for the user to claim. Nothing
 * happens below the collections unlock level or when the collectionsAvailable test flag is off.
 */
using strange.extensions.command.impl;
using System;
using System.Collections.Generic;
using static Alsanor.Futurama.TrackingCall;

namespace Alsanor.Solvovio
{
    class HandleCollectiblesOnRoundEnd : Command
    {
        public HandleCollectiblesOnRoundEnd() { }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public TrackCollectionsSignal trackCollectionsSignal { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public UpdateCollectionTimerSignal udpateCollectionTimer { get; set; }

        public override void Execute()
        {
            if (user.levelProgress < collections.unlockWorldLevel || settings.abTests.collectionsAvailable == false) return;

            // The timer update runs first so that a finished period is reset before this round is
            // counted, which makes the first round of a new period count as 1.
            udpateCollectionTimer.Dispatch();

            user.collectionsData.roundsPlayedInPeriod += 1;
            uiState.collections.animateProgress = true;

            bool unlockedCard = false;
            Collection.Card.Tier minTier = Collection.Card.Tier.Common;
            int totalAmountCardsWonInThisPeriod = 0;
            collections.cardsUnlockInfo.ForEach(o =>
            {
                // An exact match unlocks a card now. If several entries share the threshold, the
                // last one's minimum tier is used.
                if (o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod)
                {
                    minTier = o.tierUnlockedMinimum;
                    unlockedCard = true;
                }
                // This counts every threshold reached so far. For example, thresholds 1, 3 and 5
                // at round 3 unlock a card and report 2 cards won.
                if (o.numRoundsToUnlockCard <= user.collectionsData.roundsPlayedInPeriod)
                {
                    totalAmountCardsWonInThisPeriod++;
                }
            });

            if (unlockedCard)
            {
                // Two cards are queued during a DoubleCards event, and one otherwise.
                int rewardCards = events.currentEventType != EventTypeId.DoubleCards ? 1 : 2;
                for (int i = 0; i < rewardCards; i++)
                {
                    Collection.Card card = collections.GetRandomCardInTierOrAbove(minTier, (string cardId) => { return collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId); });
                    user.collectionsData.cardsToClaim.Add(card.id);
                }

                TrackCardWon(totalAmountCardsWonInThisPeriod);

                // Claim state is cleared only on rounds that queued a card.
                uiState.collections.ClearCardClaimState();
            }
        }

        private void TrackCardWon(int totalAmountCardsWonInThisPeriod)
        {
            var trackCollectionsCall = new CollectionsData()
            {
                data = new Dictionary<string, object>() {
                    { "type", "Win" },
                    { "ei2", totalAmountCardsWonInThisPeriod }
                }
            };
            trackCollectionsSignal.Dispatch(trackCollectionsCall);
        }
    }
}
