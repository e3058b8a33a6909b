/*
 * Shows the daily bucks subscription offer. The subscription flag switches between the
 * active-subscription panel and the offer banner, and five labels are filled from the localized
 * texts. The payments-disabled and claimed-today flags decide the time-left text and the claim
 * button's material.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class DailyBucksShopItemView : ShopItemView
    {
        public const string TITLE_TEXT_KEY = "title";

        public TextMeshProUGUI dailyBucksTitleLabel;
        public const string UP_TO_TEXT_KEY = "upTo";
        public TextMeshProUGUI dailyBucksUpToLabel;
        public const string PRICE_TEXT_KEY = "price";
        public const string DESCRIPTION_TEXT_KEY = "description";
        public TextMeshProUGUI dailyBucksDescriptionLabel;
        public const string DESCRIPTION_RUNNING_TEXT_KEY = "descriptionRunning";
        public TextMeshProUGUI dailyBucksPriceLabel;
        public const string TIME_LEFT_TEXT_KEY = "timeLeft";
        public TextMeshProUGUI dailyBucksTimeLeftLabel;

        public TextMeshProUGUI dailyBucksRunningLabel;

        public GameObject dailyBucksSubscriptionActivePanel;
        public GameObject offerBanner;

        public const string FREE_CLAIM = "freeClaim"; 

        public Material blackWhiteMaterial;
        public Image claimButtonImage;

        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);
  
            dailyBucksSubscriptionActivePanel.SetActive(itemViewData.subscriptionActive);
            offerBanner.SetActive(!itemViewData.subscriptionActive);
            dailyBucksTitleLabel.text = itemViewData.locaTexts[TITLE_TEXT_KEY];
            dailyBucksUpToLabel.text = itemViewData.locaTexts[UP_TO_TEXT_KEY];
            dailyBucksPriceLabel.text = itemViewData.locaTexts[PRICE_TEXT_KEY];
            dailyBucksDescriptionLabel.text = itemViewData.locaTexts[DESCRIPTION_TEXT_KEY];
            dailyBucksRunningLabel.text = itemViewData.locaTexts[DESCRIPTION_RUNNING_TEXT_KEY];

                        
            // With payments disabled, the time-left label shows the free-claim text instead. The
            // button gets blackWhiteMaterial once today's claim has been made.
            if (itemViewData.paymentsDisabled)
            {
                dailyBucksTimeLeftLabel.text = itemViewData.locaTexts[FREE_CLAIM];

                if (itemViewData.claimedToday)
                {
                    claimButtonImage.material = blackWhiteMaterial;
                }
                else
                {
                    // Every branch assigns the material explicitly, so a reused view does not keep
                    // the one from an earlier Setup. Null lets the Image fall back to its default
                    // material.
                    claimButtonImage.material = null;
                }
            }
            else
            {
                // Paid mode always uses the default material and the time-left text, whatever
                // claimedToday holds.
                claimButtonImage.material = null;
                dailyBucksTimeLeftLabel.text = itemViewData.locaTexts[TIME_LEFT_TEXT_KEY];
            }
        }
    }
}
