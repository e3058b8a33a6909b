/*
 * One buy button inside a card offer: it holds the offered card and its price, switches between an
 * active look and a bought look through showActive, and re-raises its click as an event carrying
 * the card id and price. The card field must be assigned before the button is clicked, since
 * OnBuyClicked reads card.id.
 */
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class CardOfferButtonView : MonoBehaviour
    {
        public CardSmallView cardContainer;
        public TMPro.TextMeshProUGUI priceLabel;
        public Collection.Card card;
        public int price;
        private bool _showActive;
        public GameObject currencyIcon;
        public GameObject boughtImage;
        public Material disabledMaterial;

        public bool showActive
        {
            get
            {
                return _showActive;
            }
            set
            {
                // The icon, bought mark and material change only when a Button component is
                // present; the card container and stored flag are updated either way.
                Button button = GetComponent<Button>();
                if (button != null)
                {
                    button.interactable = value;

                    currencyIcon.SetActive(value);
                    boughtImage.SetActive(!value);

                    if(value)
                    {
                        // A null material makes the image use the default UI material, and false
                        // applies disabledMaterial instead.
                        button.image.material = null;
                    }
                    else
                    {
                        button.image.material = disabledMaterial;
                    }
                }
                cardContainer.showActive = value;
                _showActive = value;
            }
        }


        /// <summary>
        /// Starts with an empty handler, so it can be invoked even when nothing has subscribed.
        /// </summary>
        public event Action<string, int> onBuyCardPackClicked = (string id, int price) => { };

        public void OnBuyClicked()
        {
            onBuyCardPackClicked(card.id, price);
        }
    }
}
