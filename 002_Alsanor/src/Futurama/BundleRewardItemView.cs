/*
 * Displays one bundle reward. Setup activates the child of contentContainer whose name matches the
 * reward's view type, then writes the amount. The amount is shown plainly for most rewards but
 * becomes a localized minutes/hours phrase for unlimited lives.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class BundleRewardItemView : MonoBehaviour
    {
        public TextMeshProUGUI amountText;

        public Transform contentContainer;

        private LocalizationService _localizationService;

        /// <summary>
        /// Looks up the component on the GameObject tagged "Services" only on first access, then
        /// caches it.
        /// </summary>
        private LocalizationService localizationService
        {
            get
            {
                if (_localizationService == null)
                {
                    _localizationService = GameObject.FindGameObjectWithTag("Services").GetComponent<LocalizationService>();
                }
                return _localizationService;
            }
        }

        public void Setup(ShopBundle.Reward reward)
        {
            // Toggle the views
            string viewType = GetViewType(reward);
            foreach (Transform iconTransform in contentContainer)
            {
                iconTransform.gameObject.SetActive(iconTransform.gameObject.name == viewType);
            }

            // Write the amount
            amountText.text = FormatAmount(reward);
        }

        private string FormatAmount(ShopBundle.Reward reward)
        {
            if(reward.type == ShopBundle.Reward.Type.UnlimitedLives)
            {
                return FormatMinutes(reward.amount);
            }

            return reward.amount.ToString();
        }

        /// <summary>
        /// Boost rewards use the boost type's name, card rewards use the card tier's name, and all
        /// other rewards use the reward type's name. Children of contentContainer must be named to
        /// match.
        /// </summary>
        private static string GetViewType(ShopBundle.Reward reward)
        {
            string viewType = string.Empty;
            switch (reward.type)
            {
                case ShopBundle.Reward.Type.Boost:
                viewType = reward.boostType.ToString(); break;
                case ShopBundle.Reward.Type.Card:
                viewType = reward.cardTier.ToString(); break;
                default:
                viewType = reward.type.ToString(); break;
            }
            return viewType;
        }

        /// <summary>
        /// Splits the amount into 60s. For example, 45 gives the minutes text with 45, 120 gives
        /// the hours text with 2, and 90 gives the combined text with 1 and 30.
        /// </summary>
        private string FormatMinutes(int amount)
        {
            if (amount < 60)
            {
                return localizationService.GetText("ui_offer_item_unlimited_lives_min", amount);
            }
            else if (amount % 60 == 0)
            {
                return localizationService.GetText("ui_offer_item_unlimited_lives_hours", amount / 60);
            }
            else
            {
                return localizationService.GetText("ui_offer_item_unlimited_lives_min_hours", amount / 60, amount % 60);
            }
        }
    }
}
