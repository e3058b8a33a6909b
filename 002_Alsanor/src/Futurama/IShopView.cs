/*
 * Shop view contract: it is filled through Setup and write-only texts, toggles the error panel and
 * tutorial visibility, and raises tab, item-index, close and retry events.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IShopView : IWireableView, IMediatableView
    {
        event Action<string> onTabSelected;
        event Action<int> onItemSelected;
        event Action onClose;
        event Action onRetry;
        string titleText { set; }
        string errorText { set; }
        string errorButtonText { set; }
        string tutorialText { set; }
        /// <summary>
        /// Setup takes the item data, tab ids, a BoostType-to-bool unlock map, the current tab id
        /// and a tutorial flag in one call.
        /// </summary>
        void Setup(List<ShopItemView.Data> shopItemData, List<string> tabIds, Dictionary<BoostType, bool> boostUnlock, string currentTab, bool isTutorial);
        void ShowErrorPanel(bool showError);
        void SetTutorialVisibility(bool isvisible);
    }
}
