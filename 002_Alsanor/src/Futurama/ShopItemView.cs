using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// This class is the base class for all views displayed in the shop.
    /// It defines some basic functionality.
    /// </summary>
    public class ShopItemView : MonoBehaviour
    {
        /// <summary>
        /// Filled by the owner per item; the views index locaTexts directly, so missing keys throw.
        /// </summary>
        public class Data 
        {
            public int shopIndex;

            public ShopItem shopItemConfig;
            public ShopBundle bundleConfig;

            public Dictionary<string, string> locaTexts;

            public bool subscriptionActive;
            public bool paymentsDisabled;

            public bool claimedToday;

            public string freeText;

            public string tutorialText;
        }

        public GameObject mask;

        /// <summary>
        /// The onItemSelected is triggered when the player selects a shop item.
        /// </summary>
        public event Action<int> onItemSelected = (shopIndex) => { };

        private int _shopIndex;

        /// <summary>
        /// Subclasses must call base.Setup first so selection reports the right index.
        /// </summary>
        public virtual void Setup(ShopItemView.Data itemViewData)
        {
            _shopIndex = itemViewData.shopIndex;
        }

        /// <summary>
        /// Reports the index given in the last Setup call, 0 before any.
        /// </summary>
        public virtual void OnItemSelected()
        {
            onItemSelected(_shopIndex);
        }

        public void SetMaskVisiblity(bool isVisible)
        {
            mask.SetActive(isVisible);
        }
    }
}
