/*
 * Rebuilds a row of reward views from a reward list. It clears the container first, then inserts a
 * plus separator between consecutive items but not before the first.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class BundleRewardsView : MonoBehaviour
    {
        public Transform contentContainer;

        public BundleRewardItemView itemPrefab;

        public GameObject plusPrefab;

        public void Setup(List<ShopBundle.Reward> rewards)
        {
            // destroy all entries
            foreach (Transform child in contentContainer)
            {
                // Unity carries out Destroy later in the frame rather than at once, so old
                // children are still in the container while the new ones are added.
                Destroy(child.gameObject);
            }

            for(int i = 0, count = rewards.Count; i < count; i++)
            {
                // With a null plusPrefab, items are placed next to each other with no separator.
                if(i > 0 && plusPrefab != null)
                {
                    var go = Instantiate(plusPrefab);
                    go.transform.SetParent(contentContainer);
                }

                var reward = rewards[i];
                var itemView = Instantiate(itemPrefab.gameObject).GetComponent<BundleRewardItemView>();
                itemView.transform.SetParent(contentContainer);
                itemView.Setup(reward);
            }
        }
    }
}
