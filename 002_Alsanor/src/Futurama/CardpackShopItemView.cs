/*
 * Shows a card pack offer. The pack image whose id equals the bundle id is activated. Each
 * reward's card tier picks the sprite for the card image in the same position. The title,
 * includes, price, per-tier content and button texts are copied from the localized texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class CardPackShopItemView : ShopItemView
    {
        /// <summary>
        /// Serialized id-to-image pairs; each id is compared with the bundle config id.
        /// </summary>
        public List<Pack> packImages;

        [Serializable]
        public class Pack
        {
            public string id;
            public GameObject image;
        }

        public List<Image> cardImages;
        public List<Sprite> cardSprites;

        public const string TITLE_TEXT_KEY = "title";
        public TextMeshProUGUI titleLabel;

        public const string INCLUDES_TEXT_KEY = "includes"; 
        public TextMeshProUGUI includesLabel;

        public const string PRICE_TEXT_KEY = "price";
        public TextMeshProUGUI priceLabel;

        public const string TIER_CONTENT_TEXT_KEY_BASE = "tierContentText"; 
        public TextMeshProUGUI[] tierContentLabels;

        public const string BUTTON_TEXT_KEY = "button";
        public TextMeshProUGUI buyButtonLabel;

        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);

            packImages.ForEach(o => o.image.SetActive(o.id == itemViewData.bundleConfig.id));

            var rewardCount = itemViewData.bundleConfig.rewards.Count;
            // Both lists are indexed directly. cardImages needs at least as many entries as the
            // bundle has rewards, and cardSprites needs an entry at every card tier's integer
            // value.
            for(int i = 0; i < rewardCount; i++)
            {
                var reward = itemViewData.bundleConfig.rewards[i];
                cardImages[i].sprite = cardSprites[(int)reward.cardTier];
            }

            titleLabel.text = itemViewData.locaTexts[TITLE_TEXT_KEY];
            includesLabel.text = itemViewData.locaTexts[INCLUDES_TEXT_KEY];
            priceLabel.text = itemViewData.locaTexts[PRICE_TEXT_KEY];

            var labelCount = tierContentLabels.Length;
            for(int i = 0; i < labelCount; i++)
            {
                // Keys are built from the base plus the label index, so the third label reads
                // "tierContentText2".
                tierContentLabels[i].text = itemViewData.locaTexts[TIER_CONTENT_TEXT_KEY_BASE + i];
            }

            buyButtonLabel.text = itemViewData.locaTexts[BUTTON_TEXT_KEY];
        }
    }
}
