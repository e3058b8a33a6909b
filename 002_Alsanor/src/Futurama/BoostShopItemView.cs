/*
 * Shows a single boost offer. Setup records the boost type's name, writes the title and
 * description from the localized texts, and shows the child icon whose GameObject name equals that
 * name. SetUnlock later switches between the normal and locked icon containers and the badge,
 * using the same stored name.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class BoostShopItemView : ShopItemView
    {
        public const string TITLE_TEXT_KEY = "title";
        public TextMeshProUGUI titleLabel;

        public const string DESCRIPTION_TEXT_KEY = "description";
        public TextMeshProUGUI descriptionLabel;

        public Transform iconContainer;

        public Transform lockedIconContainer;
        public GameObject lockedBadge;

        /// <summary>
        /// Set in Setup, and SetUnlock relies on it, so Setup must run first; otherwise no icon
        /// child will match.
        /// </summary>
        private string _boostName;

        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);
            
            _boostName = itemViewData.shopItemConfig.boostType.ToString();
            
            titleLabel.text = itemViewData.locaTexts[TITLE_TEXT_KEY];
            descriptionLabel.text = itemViewData.locaTexts[DESCRIPTION_TEXT_KEY];

            SetIcon(iconContainer, _boostName);
        }

        public void SetUnlock(bool isUnlocked)
        {
            iconContainer.gameObject.SetActive(isUnlocked);
            lockedIconContainer.gameObject.SetActive(!isUnlocked);
            var container = (isUnlocked) ? iconContainer : lockedIconContainer;
            SetIcon(container, _boostName);
            lockedBadge.SetActive(!isUnlocked);
        }

        /// <summary>
        /// Activates only the children named exactly boostName and hides every other one; if none
        /// matches, the container shows nothing.
        /// </summary>
        private void SetIcon(Transform container, string boostName)
        {
            var iconCount = container.childCount;
            for(int i = 0; i < iconCount; i++)
            {
                container.GetChild(i).gameObject.SetActive(container.GetChild(i).name == boostName);
            }
        }
    }
}
