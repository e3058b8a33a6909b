/*
 * Displays one collection reward. Init enables only the preset containers matching the reward's
 * type and, for boosts, cards and ships, its type-specific key, then puts the locked material on
 * every image under each container when the reward is inactive. Art gallery rewards also swap in a
 * character sprite and name. The amount text is shown for currency and art gallery rewards, and
 * the same text is shown as a time for unlimited-lives rewards.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class CollectionRewardView : MonoBehaviour
    {       
        /// <summary>
        /// Each container holds keys set in the Inspector; only the key relevant to the reward's
        /// type is compared.
        /// </summary>
        [System.Serializable]
        public class RewardContainer
        {
            public Collection.Reward.Type type;
            public BoostType boostType;
            public Collection.Card.Tier rarity;
            public ShipId shipSkin;

            public GameObject container;
        }

        public TextMeshProUGUI amountLabel;
        public TextMeshProUGUI timeLabel;
        public TextMeshProUGUI characterLabel;
        public RewardContainer[] rewardContainers;
        public Material lockedMaterial;
        public Image rewardImage;
        public SpriteLibrary characterLibrary;

        public void Init(Collection.Reward reward, bool isActive, string amountText)
        {
            characterLabel.gameObject.SetActive(false);
            foreach (var container in rewardContainers)
            {
                bool activate = container.type == reward.type;
                // Boost, card and ship containers must match both type and key, e.g. a Card reward
                // of one tier leaves containers for other tiers hidden.
                if (reward.type == Collection.Reward.Type.Boosts)
                {
                    activate &= container.boostType == reward.boostType;
                }
                else if (reward.type == Collection.Reward.Type.Card)
                {
                    activate &= container.rarity == reward.cardTier;
                }
                else if (reward.type == Collection.Reward.Type.Ship)
                {
                    activate &= container.shipSkin == reward.shipId;
                }
                else if (reward.type == Collection.Reward.Type.ArtGallery)
                {
                    // Runs once per container while the reward is an art gallery one, so the
                    // sprite and label are set repeatedly to the same values.
                    if (!string.IsNullOrEmpty(reward.characterId))
                    {
                        rewardImage.sprite = characterLibrary.GetSpriteByName(reward.characterId);
                        characterLabel.gameObject.SetActive(true);
                        characterLabel.text = reward.characterName;
                    }
                }

                container.container.SetActive(activate);

                // Applies to every container, hidden ones included, so a container shown later
                // already has the matching look.
                SetRewardActive(ref container.container, isActive);
            }

            amountLabel.gameObject.SetActive(reward.type == Collection.Reward.Type.Currency || reward.type == Collection.Reward.Type.ArtGallery);
            amountLabel.text = amountText;

            timeLabel.gameObject.SetActive(reward.type == Collection.Reward.Type.UnlimitedLives);
            timeLabel.text = amountText;
        }

        public void SetRewardActive(bool isActive)
        {
            foreach (var container in rewardContainers)
            {
                SetRewardActive(ref container.container, isActive);
            }
        }

        /// <summary>
        /// A null material makes the images use the UI default material, which removes the locked
        /// look.
        /// </summary>
        private void SetRewardActive(ref GameObject rewardContainer, bool isActive)
        {
            var images = new List<Image>(rewardContainer.GetComponentsInChildren<Image>());
            images.ForEach(delegate (Image o)
            {
                o.material = isActive ? null : lockedMaterial;
            });
        }
    }
}
