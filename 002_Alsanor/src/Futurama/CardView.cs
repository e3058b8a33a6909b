/*
 * Fills a full-size card detail panel from a ViewData bundle. The caller supplies the card, its
 * state and display strings, and Setup chooses which image container is visible, loads the card
 * sprite, and colours backgrounds and rarity decorations by tier. A card being claimed always
 * shows its artwork whatever its state. Presses are reported through onPressed with the id from
 * the latest Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using static Alsanor.Futurama.Collection.Card;
namespace Alsanor.Futurama {
	public class CardView : MonoBehaviour {
		public DynamicSpriteFactory cardLibrary;

        public GameObject lockedImageContainer;
        public GameObject uncollectedImageContainer;
		public Image contentImage;
        public GameObject[] rarityIcons;
        public GameObject[] rarityDecoration;
        public Image rarityBackground;
        public Image rarityBackgroundDark;
        public Image rarityBackgroundLight;
        public Color[] rarityColors;
        public Color[] rarityColorsLight;
        public Color[] rarityColorsDark;

        public TextMeshProUGUI nameText;
        public TextMeshProUGUI cardIdText;
        public TextMeshProUGUI rarityLabel;
        public TextMeshProUGUI rarityText;
        public TextMeshProUGUI stateLabel;
        public TextMeshProUGUI stateText;
        public TextMeshProUGUI episodeLabel;
        public TextMeshProUGUI episodeText;
        public TextMeshProUGUI collectionText;
        public TextMeshProUGUI quoteText;
        public TextMeshProUGUI authorText;

        private string _id;

        System.Action<string> onPressedInternal = delegate {};
		public event System.Action<string> onPressed {
			add { onPressedInternal += value; }
			remove { onPressedInternal -= value; }
		}

		public void Setup(ViewData viewData) {
            var card = viewData.card;
            this._id = card.id;

            // All three image containers are hidden first so that exactly one is re-enabled below,
            // even when the view is reused with a different state.
            uncollectedImageContainer.SetActive(false);
            lockedImageContainer.SetActive(false);
            contentImage.gameObject.SetActive(false);

            if(viewData.clamingCard)
            {
                contentImage.gameObject.SetActive(true);
            }
            else {
                // Locked and unknown cards get their placeholder containers; every other state
                // shows the artwork.
                switch(viewData.state) {
                    case State.Locked:
                        lockedImageContainer.SetActive(true);
                    break;
                    case State.UncollectedAndUnknown:
                        uncollectedImageContainer.SetActive(true);
                    break;
                    default:
                        contentImage.gameObject.SetActive(true);
                    break;
                }
            }

            // The sprite is loaded even when the artwork stays hidden, named "card" plus the id.
            contentImage.sprite = cardLibrary.GetSpriteByName(string.Format("card{0}", card.id));

            rarityBackground.color = GetColor(card.tier, rarityColors);
            rarityBackgroundDark.color = GetColor(card.tier, rarityColorsDark);
            rarityBackgroundLight.color = GetColor(card.tier, rarityColorsLight);
            // Icons accumulate, so tier 2 shows icons 0, 1 and 2, while the loop below shows only
            // the one decoration whose index equals the tier.
            for (int i = 0; i < rarityIcons.Length; i++)
            {
                var isActive = i <= (int) card.tier;
                rarityIcons[i].SetActive(isActive);
            }

            for (int i = 0; i < rarityDecoration.Length; i++)
            {
                var isActive = i == (int)card.tier;
                rarityDecoration[i].SetActive(isActive);
            }

            // Strings are copied verbatim, so any formatting must already be done by whoever
            // builds the ViewData.
            nameText.text = viewData.nameText;
            collectionText.text = viewData.collectionText;
            rarityText.text = viewData.rarityText;
            stateText.text = viewData.stateText;
            quoteText.text = viewData.quoteText;
            authorText.text = viewData.authorText;
            episodeText.text = viewData.episodeText;
            cardIdText.text = viewData.card.cardNumberText;

            rarityLabel.text = viewData.rarityLabel;
            stateLabel.text = viewData.stateLabel;
            episodeLabel.text = viewData.episodeLabel;
        }

        /// <summary>
        /// Falls back to white when the array has no entry for the tier, e.g. tier 3 with a
        /// three-colour array, so short colour arrays never throw.
        /// </summary>
        Color GetColor(Collection.Card.Tier tier, Color[] colors)
        {
            var index = (int)tier;
            return index >= colors.Length ? Color.white : colors[index];
        }

        public void AnimateUnlock()
        {
        }

		public void OnPressed() {
            onPressedInternal.Invoke(_id);
        }

        /// <summary>
        /// Setup reads the card, state, clamingCard and the text fields from this bundle.
        /// </summary>
        public class ViewData {
            public Collection.Card card;

            public State state;
            /// <summary>
            /// When true, Setup shows the artwork regardless of state.
            /// </summary>
            public bool clamingCard;
            public int hardCurrencyValue;

            public string nameText;
            public string collectionText;
            public string rarityText;
            public string stateText;
            public string quoteText;
            public string authorText;
            public string episodeText;

            public string rarityLabel;
            public string stateLabel;
            public string episodeLabel;

            public int recommendCardPack;
        }
	}
}
