/*
 * Drives ClaimCardsView on its own with hard-coded data, so its reveal and claim animations can
 * run without the mediator, user data or services beyond localization. Init starts the view for a
 * five-card pack parsed from a JSON string. Once the view's callback sets _active, each tap
 * alternates between revealing a card from a built-in five-card collection and running the queued
 * claim for it. A counter cycles through the cards and alternates the Duplicate and New claim
 * states, so both paths are shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Alsanor.Foundation.Json;
using Alsanor.Services;

namespace Alsanor.Futurama
{
    /// <summary>
    /// RequireComponent makes Unity add a ClaimCardsView alongside this component, so GetComponent
    /// in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(ClaimCardsView))]
    public class ClaimCardsViewTest : MonoBehaviour
    {
        #region Fields

		private ClaimCardsView _view;
        private LocalizationService _localizationService;

        private readonly Queue<Action> _onTapQueue = new Queue<Action>();
        private bool _active;

        /// <summary>
        /// Counts reveals. The value picks the card (counter mod 5) and the claim state (even is
        /// Duplicate, odd is New).
        /// </summary>
        private int _claimCounter;

        #endregion


        #region init
		
        /// <summary>
        /// Routes Log through UnityLogHandler.Log. The scene needs an object tagged Services that
        /// carries a LocalizationService.
        /// </summary>
        void Awake()
        {
            Log.logHandler = new LogHandler(UnityLogHandler.Log);
            _view = GetComponent<ClaimCardsView>();

            var services = GameObject.FindGameObjectWithTag("Services");
            _localizationService = services.GetComponent<LocalizationService>();

            _view.onTap += OnTap;
        }

        #endregion


        #region view events

        /// <summary>
        /// Same two-step cycle as the mediator: a pending claim runs first, otherwise a new card is
        /// revealed.
        /// </summary>
        private void OnTap()
        {
            if (_onTapQueue.Count > 0)
            {
                _onTapQueue.Dequeue()();
            }
            else
            {
                ClaimCard();
            }
        }

        #endregion


        #region api

        /// <summary>
        /// Only the pack id is taken from the parsed data; the card count 5 is passed directly.
        /// _active turns true when the view reports Init done.
        /// </summary>
        public void Init()
        {
            var nodeString = "{\"id\": \"pack001\",\"content\":[\"Common\",\"Common\",\"Uncommon\",\"Uncommon\",\"Rare\"],\"price\": 100}";
            var node = JSON.Deserialize(nodeString);
            var cardPack = new CardPack(node);

            _view.Init(5, cardPack.id, ()=>
            {
                _active = true;
            });
        }

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or reset
        /// from its menu.
        /// </summary>
        public void Reset()
        {
            _view.Reset();
        }

        private void ClaimCard()
        {
            // Taps before Init completes do nothing.
            if (!_active)
            {
                return;
            }

            var nodeString = "{\"id\": \"benders-relationships\",\n" +
                            "\t\t\t\"position\":18,\n" +
                            "\t\t\t\"rewards\":[{\"type\":\"ExtraLife\"}],\n" +
                            "\t\t\t\"cards\":[\n" +
                                    "\t\t\t\t\t{\"id\":\"0096\",\"cardNumber\":91,  \"tier\":\"Legendary\", \"episode\":\"4ACV13\"},\n" +
                                    "\t\t\t\t\t{\"id\":\"0097\",\"cardNumber\":92,  \"tier\":\"Legendary\", \"episode\":\"7ACV01\"},\n" +
                                    "\t\t\t\t\t{\"id\":\"0098\",\"cardNumber\":93,  \"tier\":\"Legendary\", \"episode\":\"3ACV05\"},\n" +
                                    "\t\t\t\t\t{\"id\":\"0099\",\"cardNumber\":94,  \"tier\":\"Legendary\", \"episode\":\"4ACV03\"},\n" +
                                    "\t\t\t\t\t{\"id\":\"0100\",\"cardNumber\":95,  \"tier\":\"Legendary\", \"episode\":\"6ACV04\"}\n" +
                            "\t\t\t]}";
        
            // The collection is parsed again on every reveal.
            var node = JSON.Deserialize(nodeString);
            var collection = new Collection(node);

            // Example: counter 0 shows card 0096 as Duplicate, counter 1 shows 0097 as New, and
            // counter 5 wraps back to 0096, now as New.
            var card = collection.cards[_claimCounter % 5];
            var cardState = Collection.Card.State.UncollectedAndUnknown;
            var cardClaimState = _claimCounter % 2 == 0 ? ClaimCardsView.ClaimState.Duplicate : ClaimCardsView.ClaimState.New;

            // fix up claim title data
            _view.claimTitleText = cardClaimState == ClaimCardsView.ClaimState.Duplicate ? _localizationService.GetText("ui_collectible_reveal_duplicate") : cardClaimState == ClaimCardsView.ClaimState.New ? _localizationService.GetText("ui_collectible_reveal_new") : string.Empty;

            // fix up collection data
            var collectionStates = new List<Collection.Card.State>();
            // One entry per card in the collection, all UncollectedAndUnknown.
            collectionStates.Add(Collection.Card.State.UncollectedAndUnknown);
            collectionStates.Add(Collection.Card.State.UncollectedAndUnknown);
            collectionStates.Add(Collection.Card.State.UncollectedAndUnknown);
            collectionStates.Add(Collection.Card.State.UncollectedAndUnknown);
            collectionStates.Add(Collection.Card.State.UncollectedAndUnknown);

            // canClaim and rewardsActive are true only for Duplicate reveals, so the rewards area
            // is shown in both states. amountText is fixed at 100.
            var collectionViewData = new CollectionViewData()
            {
                id = collection.id,
                cards = collection.cards,
                rewards = collection.rewards,
                cardStates = collectionStates,

                titleText = _localizationService.GetText("ui_collection_name_" + collection.id),
                canClaim = cardClaimState == ClaimCardsView.ClaimState.Duplicate,
                rewardsActive = cardClaimState == ClaimCardsView.ClaimState.Duplicate,
                claimButtonText = _localizationService.GetText("ui_collections_button_tradein"),
                amountText = "100",
                isRewardPermanent = false,
                doubleRewardsEventActive = false
            };

            // fix up card data
            var cardData = new CardView.ViewData()
            {
                card = card,
                state = cardState,

                hardCurrencyValue = 100,

                nameText = _localizationService.GetText("ui_collectible_card_name_" + card.id),
                collectionText = _localizationService.GetText("ui_collection_name_" + card.collection),
                rarityText = _localizationService.GetText(card.tier.ToLocaKey()),
                stateText = _localizationService.GetText(cardState.ToLocaKey()),
                episodeText = _localizationService.GetText(card.episode),
                quoteText = _localizationService.GetText("ui_collectible_card_quote_" + card.id),
                authorText = _localizationService.GetText("ui_collectible_card_author_" + card.id),
                rarityLabel = _localizationService.GetText("ui_collectible_rarity"),
                stateLabel = _localizationService.GetText("ui_collectible_state"),
                episodeLabel = _localizationService.GetText("ui_collectible_episode")
            };

            // Reveals here are always animated.
            _view.DisplayCard(cardData, collectionViewData, cardClaimState, true);

            // Incremented before the claim is queued. The lambda captures this reveal's data, so
            // the claim matches the card on screen.
            _claimCounter++;

            // Queue claim action
            _onTapQueue.Enqueue(()=>
            {
                // The slot index is always 0 here, whereas the mediator passes the card's index in
                // its collection.
                _view.ClaimCard(cardData, collectionViewData, 0, cardClaimState);
            });
        }

        #endregion
    }
}
