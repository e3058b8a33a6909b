/*
 * Fills one table cell of card offers from a CardOfferData. Each buy button gets the card, price
 * and bought state for its index, and clicks from unbought buttons are forwarded through
 * onBuyCardClicked. Init also starts the countdown timer and sets the title.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{

    public class CardOfferView : TableViewCell
    {
        public List<CardOfferButtonView> buyButtons;
        public TimerCountDownView nextOfferTimer;
        public TextMeshProUGUI cardOffersTitle;
        public event Action<string, int> onBuyCardClicked = (cardId, price) => { };
        public void Init(AddCardsMediator.CardOfferData cardOfferData)
        {
            for (int i = 0; i < buyButtons.Count; i++)
            {
                // Buttons past the number of cards are left as they were, and cards past the
                // number of buttons are not shown. prices and boughtTiers are read at the same
                // index, so each needs at least as many entries as the cards that are shown.
                if (i < cardOfferData.cards.Count)
                {
                    buyButtons[i].cardContainer.Setup(cardOfferData.cards[i], Collection.Card.State.Collected);
                    buyButtons[i].price = cardOfferData.prices[i];
                    buyButtons[i].card = cardOfferData.cards[i];
                    buyButtons[i].priceLabel.text = cardOfferData.prices[i].ToString();
                    buyButtons[i].showActive = !cardOfferData.boughtTiers[i];
                    if(!cardOfferData.boughtTiers[i])
                    {
                        // Only unbought offers get the click handler, so bought buttons raise
                        // nothing through this view.
                        buyButtons[i].onBuyCardPackClicked += OnBuyCardClicked;
                    }
                }
            }
            nextOfferTimer.Setup(cardOfferData.endTime, cardOfferData.timerEndEvent, cardOfferData.outputFormatting);
            cardOffersTitle.text = cardOfferData.title;
        }

        public void OnBuyCardClicked(string cardId, int price)
        {
            onBuyCardClicked(cardId, price);
        }
    }
}
