/*
 * Drives the card-claiming screen one tap at a time. A card is first revealed, and the following
 * tap applies it: a duplicate is sold for hard currency, any other card is added to the user's
 * collection, and then the card is removed from the pending lists. When a pack is being opened,
 * cards come from uiState.collections.cardsToClaimNext; otherwise they come from
 * user.collectionsData.cardsToClaim, and the head of the list is always taken. Input is ignored
 * until the view's Init callback sets _active. The claim status kept in uiState lets a re-shown
 * screen resume at a revealed card. Closing either returns to the shop or closes, then saves the
 * user.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using strange.extensions.mediation.impl;

using Alsanor.Services;
using Alsanor.Foundation;

namespace Alsanor.Futurama
{
    public class ClaimCardsMediator : ManagedMediator<IClaimCardsView>
    {
        #region Dependencies

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public AddCardToCollectionSignal addCardToCollection { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public GetCollectionViewDataSignal getCollectionViewData { get; set; }

        #endregion


        #region Fields

        /// <summary>
        /// Only ClaimCard enqueues, and only NextCard calls it, when the queue is empty, so at most
        /// one apply step is pending. Reveal and apply therefore alternate tap by tap.
        /// </summary>
        private readonly Queue<Action> _onTapQueue = new Queue<Action>();
        /// <summary>
        /// Fixed in OnShow, and it selects which list GetNextCardId reads for the whole time the
        /// screen is shown.
        /// </summary>
        private bool _isOpeningCardPack;
        /// <summary>
        /// Set only by the view's Init callback, so IsAcceptingInput stays false and taps are
        /// dropped until Init reports completion.
        /// </summary>
        private bool _active;

        #endregion


        #region Controls

        protected override void WireUp()
        {
            view.onTap += OnTap;
            view.onClose += Close;
            view.onCollectReward += OnCollectingReward;
        }

        protected override void TearDown()
        {
            view.onTap -= OnTap;
            view.onClose -= Close;
            view.onCollectReward -= OnCollectingReward;
        }

        #endregion


        #region View

        protected override void OnShow()
        {
            // A non-empty cardsToClaimNext means only that set of cards is shown, not the user's
            // whole cardsToClaim list.
            _isOpeningCardPack = uiState.collections.cardsToClaimNext.Count > 0;

            // Example: three ids in cardsToClaimNext give 3 even if the user has ten pending. With
            // cardsToClaimNext empty, the count of user.collectionsData.cardsToClaim is used.
            int amountCardsToClaim = uiState.collections.cardsToClaimNext.Count <= 0 ? user.collectionsData.cardsToClaim.Count : uiState.collections.cardsToClaimNext.Count;

            Action onInitComplete = () =>
            {
                _active = true;

                // Claiming means a card was revealed but not yet applied. A card leaves the lists
                // only inside its queued action, so with an empty queue NextCard fetches that same
                // card again and shows it without the flip animation.
                if (uiState.collections.cardClaimStatus == UIState.Collections.CardClaimStatus.Claiming)
                {
                    NextCard(animate: false);
                }
            };

            // Read now for the sound choice, while Init below reads the uiState field again when
            // the loading callback runs.
            var cardPackId = uiState.collections.purchasedCardPackId;

            // Init and the pack sound both wait until the loading screen has finished.
            loadingScreenService.FinishLoading(() =>
            {
                view.Init(amountCardsToClaim, uiState.collections.purchasedCardPackId, onInitComplete);
            
                if (!string.IsNullOrEmpty(cardPackId))
                {
                    // Only these two pack ids have an opening sound; any other non-empty id plays
                    // nothing.
                    if (cardPackId == "CardPack_2")
                    {
                        audioService.Play(AudioId.CollectionsOpenPremiumCardPack);
                    }
                    else if (cardPackId == "CardPack_1")
                    {
                        audioService.Play(AudioId.CollectionsOpenRegularCardPack);
                    }
                }
            });

            base.OnShow();
        }

        protected override void OnHide()
        {
            // Clearing both means a later show neither returns to the shop nor plays a pack sound
            // unless a caller sets them again.
            uiState.collections.referralClaimCard = UIState.Collections.Referral.None;
            uiState.collections.purchasedCardPackId = null;
            base.OnHide();
        }

        protected override bool IsAcceptingInput()
        {
            // Both the base check and the Init flag must pass.
            return base.IsAcceptingInput() && _active;
        }

        public override void RefreshView()
        {
            view.collectionsTitleText = localizationService.GetText("ui_collectible_details_title");
        }

        /// <summary>
        /// Old cards get an empty title.
        /// </summary>
        private void SetClaimTitle(ClaimCardsView.ClaimState claimState)
        {
            switch (claimState)
            {
                case ClaimCardsView.ClaimState.Duplicate:
                    view.claimTitleText = localizationService.GetText("ui_collectible_reveal_duplicate");
                    break;
                case ClaimCardsView.ClaimState.New:
                    view.claimTitleText = localizationService.GetText("ui_collectible_reveal_new");
                    break;
                default:
                    view.claimTitleText = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// clamingCard is always true here. hardCurrencyValue is the same tier value the queued
        /// action credits for a duplicate. Text keys are built from the card id, collection and
        /// episode.
        /// </summary>
        private CardView.ViewData GetCardData(Collection.Card card, Collection.Card.State cardState)
        {
            return new CardView.ViewData()
            {
                card = card,
                state = cardState,
                clamingCard = true,

                hardCurrencyValue = collections.GetTierInfo(card.tier).hardCurrencyValue,

                nameText = localizationService.GetText("ui_collectible_card_name_" + card.id),
                collectionText = localizationService.GetText("ui_collection_name_" + card.collection),
                rarityText = localizationService.GetText(card.tier.ToLocaKey()),
                stateText = localizationService.GetText(cardState.ToLocaKey()),
                episodeText = localizationService.GetText(card.episode),
                quoteText = localizationService.GetText("ui_collectible_card_quote_" + card.id),
                authorText = localizationService.GetText("ui_collectible_card_author_" + card.id),
                rarityLabel = localizationService.GetText("ui_collectible_rarity"),
                stateLabel = localizationService.GetText("ui_collectible_state"),
                episodeLabel = localizationService.GetText("ui_collectible_episode")
            };
        }

        /// <summary>
        /// Reveal step for one card. It works out the claim state and the collection view data,
        /// shows the card with its pre-claim state, and enqueues the apply step that the next tap
        /// runs.
        /// </summary>
        private void ClaimCard(string cardId, bool animate)
        {
            // card data
            var card = collections.GetCard(cardId);
            var collection = collections.GetCollection(card.collection);
            // -1 when the card is not listed in its collection. The value is passed unchanged to
            // view.ClaimCard.
            var cardIndexInCollection = collection.cards.FindIndex(c => c.id == cardId);

            // viewdata of the collection the card is part of
            ReturnValue<CollectionViewData> collectionViewDataResult = new ReturnValue<CollectionViewData>();
            // The signal handler fills collectionViewDataResult. The same CollectionViewData
            // instance is then changed here and again inside the queued action.
            getCollectionViewData.Dispatch(collection, collectionViewDataResult);
            CollectionViewData collectionViewData = collectionViewDataResult.value;

            // card state
            var cardState = collections.GetCardState(card.id);

            // fix up claimstate data
            var cardClaimState = collections.IsDuplicate(card.id) ? ClaimCardsView.ClaimState.Duplicate : cardState == Collection.Card.State.UncollectedAndUnknown ? ClaimCardsView.ClaimState.New : ClaimCardsView.ClaimState.Old;

            // rewards of a permanent collection become claimable once all its cards are traded permanently
            var tradedPermanently = true;
            // Logical AND over every card: one card in any other state makes it false, and an
            // empty card list leaves it true.
            foreach (Collection.Card c in collection.cards)
            {
                var cardTradedPermanently = collections.GetCardState(c.id);
                tradedPermanently &= cardTradedPermanently == Collection.Card.State.TradedPermanently;
            }

            // Example: canClaim false, a permanent reward and all five cards TradedPermanently
            // give true. If even one card is merely collected, the result is false unless canClaim
            // is set.
            collectionViewData.rewardsActive = collectionViewData.canClaim || (collectionViewData.isRewardPermanent && tradedPermanently);

            // queue onclaim action (either collecting or adding to user collection)
            _onTapQueue.Enqueue(() =>
            {
                // The claim state was fixed at reveal time. IsDuplicate takes priority; otherwise
                // a card that was UncollectedAndUnknown counts as New, and anything else as Old.
                if (cardClaimState == ClaimCardsView.ClaimState.Duplicate)
                {
                    // A duplicate is not added; instead the tier's hard currency value is added to
                    // the balance.
                    user.currency = user.currency + collections.GetTierInfo(card.tier).hardCurrencyValue;
                    audioService.Play(AudioId.CollectionsSellCard);
                }
                else
                {
                    // canClaim is recomputed after the add, so the view sees whether this card
                    // completed the collection.
                    addCardToCollection.Dispatch(card);
                    collectionViewData.canClaim = collections.IsCompleted(user.collectionsData.unlockedCards, collection);
                }

                // Removal happens only here, when the claim is applied, so a revealed but
                // unapplied card stays at the head of both lists.
                user.collectionsData.cardsToClaim.Remove(cardId);
                if (uiState.collections.cardsToClaimNext.Contains(cardId))
                {
                    uiState.collections.cardsToClaimNext.Remove(cardId);
                }

                // The state is read again after the add, so the claimed card shows its new state.
                var updatedCardState = collections.GetCardState(cardId);
                var updatedCardData = GetCardData(card, updatedCardState);

                view.ClaimCard(updatedCardData, collectionViewData, cardIndexInCollection, cardClaimState);
                // None when this was the last card, otherwise Opening so the next tap
                // reveals another.
                uiState.collections.cardClaimStatus = GetNextCardId() == null ? UIState.Collections.CardClaimStatus.None : UIState.Collections.CardClaimStatus.Opening;
            });

            // queue claim title
            SetClaimTitle(cardClaimState);

            // queue card
            var cardData = GetCardData(card, cardState);
            // Legendary cards get their own turn sound.
            if (card.tier == Collection.Card.Tier.Legendary)
                audioService.Play(AudioId.CollectionsTurnLegendaryCard);
            else
                audioService.Play(AudioId.CollectionsTurnCard);

            // Shown with the state from before the claim; the post-claim data is built later in
            // the queued action.
            view.DisplayCard(cardData, collectionViewData, cardClaimState, animate);
            // Marks a revealed-but-unapplied card, which the init callback in OnShow uses to
            // resume.
            uiState.collections.cardClaimStatus = UIState.Collections.CardClaimStatus.Claiming;

            // Points the collections screen at this card's tab and collection. FindIndex yields -1
            // when the collection is missing from that tab's list, and -1 is then stored as the
            // scroll index.
            if (uiState.collections.tabbedCollections != null)
            {
                var tabName = UIState.Collections.GetTabNameForCollection(collection);
                int indexNextCollection = uiState.collections.tabbedCollections[tabName].FindIndex(x => x.id == collectionViewData.id);
				uiState.collections.activeTabName = tabName;
                uiState.collections.desiredScrollPositionIndex = indexNextCollection;
            }
        }

        /// <summary>
        /// Returns the head of the active list, or null when it is empty. In pack mode, the head of
        /// cardsToClaimNext must also be pending in cardsToClaim; otherwise an error is logged and
        /// null is returned, which makes NextCard end the session.
        /// </summary>
        private string GetNextCardId()
        {
            string cardId = null;
            if (!_isOpeningCardPack)
            {
                
                if (user.collectionsData.cardsToClaim.Count > 0)
                {
                    cardId = user.collectionsData.cardsToClaim[0];
                }
            }
            else
            {
                if (uiState.collections.cardsToClaimNext.Count > 0)
                {
                    if (uiState.collections.cardsToClaimNext.Count > 0)
                    {
                        cardId = uiState.collections.cardsToClaimNext[0];
                    }

                    if (!user.collectionsData.cardsToClaim.Contains(cardId))
                    {
                        Log.ErrorFormat("CLAIM CARDS : COULD NOT FIND CARD TO CLAIM NEXT WITH ID {0} IN CARDS TO CLAIM", cardId);
                        cardId = null;
                    }
                }
            }


            return cardId;
        }

        #endregion


        #region Events

        private void OnTap()
        {
            // Taps before Init completes, or while input is blocked, are ignored.
            IfAcceptingInput(() =>
            {
                NextCard();
            });
        }

        /// <summary>
        /// animate is false only when resuming after a re-show.
        /// </summary>
        private void NextCard(bool animate = true)
        {
            // A pending apply step always runs first, so a tap after a reveal applies that card
            // before another is revealed.
            if (_onTapQueue.Count > 0)
            {
                audioService.Play(AudioId.CollectionsMoveTurnedCardToCollection);
                _onTapQueue.Dequeue()();
            }
            else
            {
                var cardId = GetNextCardId();
                if (cardId != null)
                {
                    ClaimCard(cardId, animate);
                }
                else
                {
                    // Nothing left to claim: the stored claim state is cleared before closing, and
                    // Close checks input again.
                    uiState.collections.ClearCardClaimState();
                    Close();
                }
            }
        }

        private void OnCollectingReward(string id)
        {
            IfAcceptingInput(() =>
            {
                // Referral.ClaimCards makes the rewards screen return here instead of closing.
                uiState.collections.claimRewardCollectionId = id;
                uiState.collections.referralClaimRewards = UIState.Collections.Referral.ClaimCards;
                managedViewEvent.Dispatch("!ShowClaimRewards");
            });
        }

        private void Close()
        {
            IfAcceptingInput(() =>
            {
                // Opened from the card shop, so return there.
                if (uiState.collections.referralClaimCard == UIState.Collections.Referral.CardShop)
                {
                    // In the Collection shop context the tabs are hidden and the "cards" tab is
                    // forced; in any other context startTab keeps its value.
                    uiState.shop.hideTabs = uiState.shop.context == UIState.Shop.Context.Collection;
                    uiState.shop.startTab = uiState.shop.context != UIState.Shop.Context.Collection ? uiState.shop.startTab : "cards";
                    managedViewEvent.Dispatch("!ReturnToShop");

                }
                else
                {
                    managedViewEvent.Dispatch("!Close");
                }

                // SaveUserSignal is dispatched with saveToBackend false. cardsToClaimNext is
                // cleared afterwards, so a later show falls back to the user's pending list.
                var saveToBackend = false;
                saveUser.Dispatch(saveToBackend);
                uiState.collections.cardsToClaimNext.Clear();
            });
        }

        #endregion
    }
}
