/*
 * Fills a boost-bundle shop entry. The base Setup stores the shop index. The bundle's rewards are
 * then split: any unlimited-lives reward goes to its own view, and the rest are laid out by the
 * shared rewards view. The localized title and price are written last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class BoostBundleShopItemView : ShopItemView
    {
        public BundleRewardItemView unlimitedLivesRewardView;

        public BundleRewardsView otherRewardsView;

        public const string TITLE_TEXT_KEY = "title";
        public TextMeshProUGUI titleLabel;
           
        public const string PRICE_TEXT_KEY = "price";
        public TextMeshProUGUI priceLabel;
      
        public override void Setup(ShopItemView.Data itemViewData)
        {
            base.Setup(itemViewData);

            // Copied so that removing items below leaves the bundle config's own reward list
            // unchanged.
            var rewards = new List<ShopBundle.Reward>(itemViewData.bundleConfig.rewards);
            var rewardCount = rewards.Count;
            // Walks backwards so that removing the current entry shifts only indices already
            // visited.
            for(var i = rewardCount - 1; i >= 0; i--)
            {
                var reward = rewards[i];
                switch(reward.type)
                {
                    case ShopBundle.Reward.Type.UnlimitedLives:
                    unlimitedLivesRewardView.Setup(reward);
                    rewards.Remove(reward);
                    break;
                }
            }
            
            otherRewardsView.Setup(rewards);
            titleLabel.text = itemViewData.locaTexts[TITLE_TEXT_KEY];
            priceLabel.text = itemViewData.locaTexts[PRICE_TEXT_KEY];
        }

    }
}
