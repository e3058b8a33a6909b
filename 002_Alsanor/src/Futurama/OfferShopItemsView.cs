/*
 * Fills a limited offer entry. The bundle's full reward list is passed to the shared rewards view,
 * which lays out every reward with separators. The title, remaining-time and price texts are
 * copied from the localized texts, and all three keys must exist.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class OfferShopItemsView : ShopItemView
    {
        public const string TITLE_TEXT_KEY = "title";
        public TextMeshProUGUI titleLabel;

        public const string TIME_REMAINING_TEXT_KEY = "time";
        public TextMeshProUGUI timeLabel;

        public const string PRICE_TEXT_KEY = "price";
        public TextMeshProUGUI priceLabel;

        public BundleRewardsView bundleRewardsView;

        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);

            bundleRewardsView.Setup(itemViewData.bundleConfig.rewards);

            titleLabel.text = itemViewData.locaTexts[TITLE_TEXT_KEY];
            timeLabel.text = itemViewData.locaTexts[TIME_REMAINING_TEXT_KEY];
            priceLabel.text = itemViewData.locaTexts[PRICE_TEXT_KEY];
        }
    }
}
