/*
 * Fills a full bundle shop entry. Currency and unlimited-lives rewards are routed to their own
 * views, and the remaining rewards go to the shared rewards view. A background graphic is picked
 * by bundle id. The title, price and an optional old price come from the localized texts.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class BundleShopItemView : ShopItemView
    {
        public BundleRewardItemView currencyRewardView;

        public BundleRewardItemView unlimitedLivesRewardView;

        public BundleRewardsView otherRewardsView;

        public const string TITLE_TEXT_KEY = "title";
        public TextMeshProUGUI titleLabel;
           
        public const string PRICE_TEXT_KEY = "price";
        public TextMeshProUGUI priceLabel;

        public const string OLD_PRICE_TEXT_KEY = "oldPrice";
        public TextMeshProUGUI oldPriceLabel;
        
        public GameObject oldPricePanel;

        public Transform backgroundGraphicContainer;

        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);

            // This is a copy of the config list, so the removals below leave the bundle config
            // unchanged. The loop runs backwards so that removing an entry does not skip any.
            var rewards = new List<ShopBundle.Reward>(itemViewData.bundleConfig.rewards);
            var rewardCount = rewards.Count;
            for(var i = rewardCount - 1; i >= 0; i--)
            {
                var reward = rewards[i];
                switch(reward.type)
                {
                    case ShopBundle.Reward.Type.Currency:
                    currencyRewardView.Setup(reward);
                    rewards.Remove(reward);
                    break;
                    case ShopBundle.Reward.Type.UnlimitedLives:
                    unlimitedLivesRewardView.Setup(reward);
                    rewards.Remove(reward);
                    break;
                }
            }

            // Only the child whose name equals the bundle id stays active. A bundle whose id
            // matches no child shows no background.
            var containerCount = backgroundGraphicContainer.childCount;
            for(int i = 0; i < containerCount; i++)
            {
                var go = backgroundGraphicContainer.GetChild(i).gameObject;
                go.SetActive(go.name == itemViewData.bundleConfig.id);
            }
            
            otherRewardsView.Setup(rewards);
            titleLabel.text = itemViewData.locaTexts[TITLE_TEXT_KEY];
            priceLabel.text = itemViewData.locaTexts[PRICE_TEXT_KEY];

            // The old price is optional, and without that key the panel is hidden. The title and
            // price keys above must exist, or the dictionary indexer throws.
            if (itemViewData.locaTexts.ContainsKey(OLD_PRICE_TEXT_KEY))
            {
                oldPricePanel.SetActive(true);
                oldPriceLabel.text = itemViewData.locaTexts[OLD_PRICE_TEXT_KEY];
            }
            else
            {
                oldPricePanel.SetActive(false);
            }
        }

    }
}
