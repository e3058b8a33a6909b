/*
 * Renders a small card tile: Setup picks which of three state containers is shown, loads the
 * card's sprite from a shared factory, and tints the frame, locked image and rarity icons by the
 * card's tier. The showActive property later swaps materials to grey the tile out.
 * ReturnImageToPool hands the sprite back to the factory by name, so it belongs before the view is
 * reused. Presses are forwarded with the card id stored by the last Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TMPro;
using static Alsanor.Futurama.Collection.Card;

namespace Alsanor.Futurama
{
	public class CardSmallView : MonoBehaviour
    {
        /// <summary>
        /// Uncollected cards are drawn at half opacity and every other state at full opacity.
        /// </summary>
        private const float CARD_TRADED_ALPHA = 0.5f;
        private const float CARD_NORMAL_ALPHA = 1f;

        public GameObject uncollectedCard;
        public GameObject collectedCard;
        public GameObject lockedCard;

        public DynamicSpriteFactory cardLibrary;

		public Image contentImage;
		public Image frame;
        public Image lockedImage;

        /// <summary>
        /// One icon per tier level; Setup shows icons 0 through the card's tier, so tier 2 shows
        /// three icons.
        /// </summary>
        public Image[] rarityIcons;

        /// <summary>
        /// Indexed by the card's tier cast to int, so these arrays need an entry for every tier or
        /// Setup throws an index exception.
        /// </summary>
        public Color[] rarityColors;
        public Color[] lockedRarityColors;

        public TextMeshProUGUI[] cardIdLabels;

        public Material normalMaterial;
        public Material lockedMaterial;
        public Material disabledMaterial;

        private string _id;

        bool _showActive = false;

		/// <summary>
		/// Starts as an empty delegate so OnPressed can invoke it even with no subscribers.
		/// </summary>
		System.Action<string> onPressedInternal = delegate {};
		public event System.Action<string> onPressed {
			add { onPressedInternal += value; }
			remove { onPressedInternal -= value; }
		}

        public void Setup(Collection.Card card, State state)
        {
            this._id = card.id;

            // Unknown cards show the uncollected container, locked cards the locked one, and every
            // other state the collected one, so exactly one is active.
            uncollectedCard.SetActive(state == State.UncollectedAndUnknown);
            collectedCard.SetActive(state != State.UncollectedAndUnknown && state != State.Locked);
            lockedCard.SetActive(state == State.Locked);

            // Sprite names are "card" plus the id, e.g. id 12 gives "card12".
            contentImage.sprite = cardLibrary.GetSpriteByName(string.Format("card{0}", card.id));

            frame.color = rarityColors[(int)card.tier];
            lockedImage.color = lockedRarityColors[(int)card.tier];

            for (int i = 0; i < rarityIcons.Length; i++)
            {
                var isActive = i <= (int) card.tier;
                rarityIcons[i].gameObject.SetActive(isActive);
            }

            SetCardNumber(card.cardNumberText);

            var images = new List<Image>();
            images.Add(contentImage);
            images.Add(frame);
            images.AddRange(rarityIcons);
            images.ForEach(o => o.SetAlpha(state != State.Uncollected ? CARD_NORMAL_ALPHA : CARD_TRADED_ALPHA));

            // Only the rarity icons get a material here; contentImage keeps whatever material an
            // earlier showActive assignment gave it.
            var material = state != State.Locked ? normalMaterial : lockedMaterial;
            foreach (var rarityIcon in rarityIcons)
            {
                rarityIcon.material = material;
            }
        }

        public void SetCardNumber(string cardNumber)
        {
			foreach (TextMeshProUGUI cardIdLabel in cardIdLabels) {
				cardIdLabel.SetText(cardNumber);
			}
        }

        public void OnPressed()
        {
            // Passes the id captured by the most recent Setup call.
            onPressedInternal.Invoke(_id);
        }

        /// <summary>
        /// Setting false greys the frame and applies the locked material; setting true restores the
        /// materials but not the frame colour, which only Setup resets.
        /// </summary>
        public bool showActive
        {
            get { return _showActive; }
            set
            {
                if (value)
                {
                    contentImage.material = normalMaterial;
                    foreach (var rarityIcon in rarityIcons)
                    {
                        rarityIcon.material = normalMaterial;
                    }
                }
                else
                {
                    contentImage.material = lockedMaterial;
                    frame.color = Color.grey;
                    foreach (var rarityIcon in rarityIcons)
                    {
                        rarityIcon.material = lockedMaterial;
                    }
                }
                this._showActive = value;
            }
        }

        public void ReturnImageToPool()
        {
            // The name is read before the sprite is cleared, because the factory is given the name
            // rather than the sprite.
            if (contentImage.sprite != null)
            {
                var spriteName = contentImage.sprite.name;

                contentImage.sprite = null;
                cardLibrary.ReturnSpriteToLibrary(spriteName);
            }
        }
    }
}
