/*
 * Displays a currency pack. It shows the amount of the bundle's first reward, the price, and a
 * popular-choice panel driven by the shop item config. A best-value panel appears only for one
 * fixed bundle id, and an amount graphic is chosen by bundle id. The tutorial overlay is toggled
 * separately.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class CurrencyShopItemView : ShopItemView
    {
        public TextMeshProUGUI amountLabel;

        public const string PRICE_TEXT_KEY = "price";
        public TextMeshProUGUI priceLabel;
 
        public const string POPULAR_CHOICE_TEXT_KEY = "popularChoice";
        public TextMeshProUGUI popularChoiceLabel;

        public const string BEST_VALUE_TEXT_KEY = "bestValue";
        public const string BEST_VALUE_BUNDLE_ID = "Currency_xxxl";
        public TextMeshProUGUI bestValueLabel;

        public TextMeshProUGUI freeTextLabel;
        public TextMeshProUGUI tutorialTextLabel;

        public GameObject[] amountSprites;

        public GameObject popularChoicePanel;
        public GameObject bestValuePanel;
        public GameObject tutorialOverlay;

        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);

            // Reads only the first reward's amount, so the bundle must contain at least one
            // reward.
            amountLabel.text = itemViewData.bundleConfig.rewards[0].amount.ToString();
            priceLabel.text = itemViewData.locaTexts[PRICE_TEXT_KEY];

            // Both label texts are set even when their panels end up hidden, so both keys must
            // exist in the localized texts.
            popularChoiceLabel.text = itemViewData.locaTexts[POPULAR_CHOICE_TEXT_KEY];
            popularChoicePanel.SetActive(itemViewData.shopItemConfig.isPopuplar);

            bestValueLabel.text = itemViewData.locaTexts[BEST_VALUE_TEXT_KEY];
            bestValuePanel.SetActive(itemViewData.bundleConfig.id == BEST_VALUE_BUNDLE_ID);

            SetSpriteForId(itemViewData.bundleConfig.id);
        }

        /// <summary>
        /// Activates only the sprite object whose name equals the bundle id and hides the rest.
        /// </summary>
        private void SetSpriteForId(string itemId)
        {
            for (int i = 0; i < amountSprites.Length; i++)
            {
                amountSprites[i].SetActive(amountSprites[i].name == itemId);
            }
        }

        public void SetTutorialVisibility(bool isVisible)
        {
            tutorialOverlay.SetActive(isVisible);
        }
    }
}
