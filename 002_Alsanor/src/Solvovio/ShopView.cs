/*
 * Builds the shop screen from a list of item data and a list of tab ids. Setup tears down and
 * re-creates everything on each call: one item view per entry, with its prefab picked by the
 * item's view type. Item heights are summed to size the scroll content. After that, Setup applies
 * the tutorial masking and rebuilds the tab buttons, and the number of tabs decides which of the
 * two scroll and background heights apply. Clicks on child items and tabs are forwarded through
 * this view's own events. The public OnClose and OnRetry handlers raise onClose and onRetry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Solvovio{
    public class ShopView : WireableView, IShopView{

        public TabButtonView tabButtonPrefab;
        public GameObject tabButtonsPanel;

        public ShopItemView shopItemPrefab;
        public CurrencyShopItemView currencyShopItemPrefab;
        public CardPackShopItemView cardPackShopItemPrefab;
        public OfferShopItemsView offerShopItemPrefab;
        public DailyBucksShopItemView dailyBucksShopItemPrefab;
        public BoostShopItemView boostShopItemPrefab;
        public BoostBundleShopItemView boostBundleShopItemPrefab;

        public GameObject scrollListContent;

        public TextMeshProUGUI titleLabel;

        public GameObject errorPanel;
        public TextMeshProUGUI errorLabel;
        public TextMeshProUGUI errorButtonLabel;


        public TextMeshProUGUI tutorialLabel;
        public List<GameObject> tutorialOverlays;
        public GameObject tutorialBubble;

        public RectTransform scrollListTransform;
        /// <summary>
        /// Heights used when the tab row is shown (more than one tab id); the WithoutTabs values
        /// apply otherwise.
        /// </summary>
        public float scrollHeightWithTabs;
        public float scrollHeightWithoutTabs;

        public RectTransform backgroundTransform;
        public float backgroundHeightWithTabs;
        public float backgroundHeightWithoutTabs;

        /// <summary>
        /// Holds the list from the last Setup call, which Setup indexes for items and tutorial
        /// text.
        /// </summary>
        private List<ShopItemView.Data> _shopItemData;
        /// <summary>
        /// Set while the tutorial is on a tab other than "currency" and cleared by the first
        /// "currency" tab button, which then stays clickable. Because this is a field, a true value
        /// left unconsumed carries into the next Setup call.
        /// </summary>
        private bool firstTutorialStep;

        #region Actions
        /// <summary>
        /// Each backing event starts with an empty delegate, so raising it never hits a null
        /// delegate.
        /// </summary>
        event Action<string> _onTabSelected = (string tabId) => {};
        public event Action<string> onTabSelected {
            add{ _onTabSelected += value; }
            remove{ _onTabSelected -= value; }
        }

        event Action<int> _onItemSelected = (int shopIndex) => {};
        public event Action<int> onItemSelected{
            add{ _onItemSelected += value; }
            remove{ _onItemSelected -= value; }
        }

        event Action _onClose = () => {};
        public event Action onClose{
            add{ _onClose += value; }
            remove{ _onClose -= value; }
        }

        event Action _onRetry = () => {};
        public event Action onRetry{
            add{ _onRetry += value; }
            remove{ _onRetry -= value; }
        }
        #endregion
        #region Properties

        public string titleText{
            set{ titleLabel.text = value; }
        }

        public string errorText{
            set{ errorLabel.text = value; }
        }
        public string errorButtonText{
            set{ errorButtonLabel.text = value; }
        }
        public string tutorialText{
            set{ tutorialLabel.text = value; }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// boostUnlocked must hold an entry for the boostType of every item that becomes a
        /// BoostShopItemView; otherwise the dictionary indexer throws KeyNotFoundException partway
        /// through building.
        /// </summary>
        public void Setup(List<ShopItemView.Data> shopItemData, List<string> tabIds, Dictionary<BoostType, bool> boostUnlocked, string currentTab, bool isTutorial){
            this._shopItemData = shopItemData;
            // Clearing first keeps repeated Setup calls from stacking duplicate items and their
            // subscriptions.
            scrollListContent.transform.RemoveAllChildren();
            ShopItemView itemPrefab;
            int itemCount = this._shopItemData.Count;
            float cellHeight = 0;
            // During the tutorial scrolling is turned off so the highlighted item stays where the
            // overlay expects it; outside the tutorial it is turned back on.
            var scroller = scrollListTransform.GetComponent<ScrollRect>();
            if (scroller != null)
                scroller.enabled = !isTutorial;
            ShopItemView tutorialItem = null;
            int tutorialItemIndex = -1;
            for (int i=0; i<itemCount;i++){
                // A view type that SelectPrefab doesn't list falls back to the generic
                // shopItemPrefab.
                itemPrefab = SelectPrefab(this._shopItemData[i].shopItemConfig.view);
                var currentItem = ViewUtilitites.CreateChildObjectFromPrefab(itemPrefab, scrollListContent);
                currentItem.onItemSelected += OnItemSelected;
                currentItem.Setup(this._shopItemData[i]);
                if (currentItem is BoostShopItemView){
                    (currentItem as BoostShopItemView).SetUnlock(boostUnlocked[_shopItemData[i].shopItemConfig.boostType]);
                }
                // The item with id "currency_xs" is the tutorial target; if several match, the
                // last one wins.
                if (this._shopItemData[i].shopItemConfig.id == "currency_xs"){
                    tutorialItem = currentItem;
                    tutorialItemIndex = i;
                }
                // Each item adds the larger of its LayoutElement minHeight and preferredHeight, so
                // items of (120, 150) and (100, 0) give 250. Every item prefab needs a
                // LayoutElement, or GetComponent returns null and this line throws.
                cellHeight += Mathf.Max(currentItem.GetComponent<LayoutElement>().minHeight, currentItem.GetComponent<LayoutElement>().preferredHeight);
                // During the tutorial every item is masked; the target is unmasked again below.
                currentItem.SetMaskVisiblity(isTutorial);
            }
            // The content width is kept, and only its height is set to the summed cell heights.
            scrollListContent.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollListContent.transform.GetComponent<RectTransform>().sizeDelta.x, cellHeight);

            if (isTutorial){

                // On the currency tab the target item is revealed and the bubble hidden; on any
                // other tab the bubble shows and the flag marks the currency tab as the one tab to
                // leave clickable.
                if (currentTab == "currency"){
                    if (tutorialItem != null){
                        // The item is unmasked whatever its type, but its tutorial and free texts
                        // are filled in only when it is a CurrencyShopItemView.
                        tutorialItem.SetMaskVisiblity(false);
                        if (tutorialItem is CurrencyShopItemView){
                            (tutorialItem as CurrencyShopItemView).SetTutorialVisibility(true);
                            (tutorialItem as CurrencyShopItemView).tutorialTextLabel.text = _shopItemData[tutorialItemIndex].tutorialText;
                            (tutorialItem as CurrencyShopItemView).freeTextLabel.text = _shopItemData[tutorialItemIndex].freeText;
                        }
                    }
                    tutorialBubble.SetActive(false);
                }
                else{
                    firstTutorialStep = true;
                    tutorialBubble.SetActive(true);
                }

            }





            tabButtonsPanel.transform.RemoveAllChildren();
            // With zero or one tab id no buttons are created, and the taller no-tab heights are
            // used.
            if (tabIds.Count > 1){
                int tabCount = tabIds.Count;
                for (int i=0; i<tabCount; i++){
                    var currentTabButton = ViewUtilitites.CreateChildObjectFromPrefab(tabButtonPrefab.gameObject, tabButtonsPanel).GetComponent<TabButtonView>();
                    currentTabButton.category = tabIds[i];
                    // The match is an exact, case-sensitive string comparison with currentTab.
                    currentTabButton.isActive = tabIds[i] == currentTab;
                    currentTabButton.onTabSelected += OnTabSelected;
                    if (isTutorial){
                        // Only the first "currency" tab while the flag is set stays interactive;
                        // every other tab is disabled and covered. When currentTab is already
                        // "currency", the flag isn't set by this call, so all tabs are disabled
                        // unless a flag left over from an earlier call is consumed.
                        if (tabIds[i] == "currency" && firstTutorialStep){
                            currentTabButton.SetTutorialOverlayVisibilty(false);
                            firstTutorialStep = false;
                        }
                        else{
                            var currentButton = currentTabButton.GetComponent<Button>();
                            if (currentButton != null)
                                currentButton.interactable = false;
                            currentTabButton.SetTutorialOverlayVisibilty(true);
                        }
                    }
                    else{
                        // Outside the tutorial, overlays are hidden and buttons made interactive
                        // explicitly, rather than relying on how the prefab was saved.
                        currentTabButton.SetTutorialOverlayVisibilty(false);
                        var currentButton = currentTabButton.GetComponent<Button>();
                        if (currentButton != null)
                            currentButton.interactable = true;
                    }
                }
                scrollListTransform.sizeDelta = new Vector2(scrollListTransform.sizeDelta.x, scrollHeightWithTabs);
                backgroundTransform.sizeDelta = new Vector2(backgroundTransform.sizeDelta.x, backgroundHeightWithTabs);
            }
            else{
                scrollListTransform.sizeDelta = new Vector2(scrollListTransform.sizeDelta.x, scrollHeightWithoutTabs);
                backgroundTransform.sizeDelta = new Vector2(backgroundTransform.sizeDelta.x, backgroundHeightWithoutTabs);
            }

        }


        public void ShowErrorPanel(bool showError){
            errorPanel.SetActive(showError);
        }

        /// <summary>
        /// Switches every overlay in the list together; it doesn't touch the per-item masks or the
        /// tab overlays set in Setup.
        /// </summary>
        public void SetTutorialVisibility(bool isVisible){
            foreach (var overlay in tutorialOverlays)
                overlay.SetActive(isVisible);
        }

        #endregion
        #region Private methods
        /// <summary>
        /// Subscribed to each tab button in Setup; forwards the tab's category unchanged.
        /// </summary>
        private void OnTabSelected(string tabId){
            _onTabSelected(tabId);
        }

        /// <summary>
        /// Subscribed to each item view in Setup; the int comes from the item view as is.
        /// </summary>
        private void OnItemSelected(int shopIndex){
            _onItemSelected(shopIndex);
        }

        public void OnClose(){
            _onClose();
        }

        public void OnRetry(){
            _onRetry();
        }

        /// <summary>
        /// Maps an item's view type to the prefab to clone; anything not listed gets the generic
        /// item prefab.
        /// </summary>
        private ShopItemView SelectPrefab(ShopItem.View cellType){
            switch (cellType){
                case ShopItem.View.Currency:
                    return currencyShopItemPrefab;
                case ShopItem.View.CardPack:
                    return cardPackShopItemPrefab;
                case ShopItem.View.Offer:
                    return offerShopItemPrefab;
                case ShopItem.View.DailyBucks:
                    return dailyBucksShopItemPrefab;
                case ShopItem.View.Boost:
                    return boostShopItemPrefab;
                case ShopItem.View.BoosterBundle:
                    return boostBundleShopItemPrefab;
                default:
                    return shopItemPrefab;
            }
        }
        #endregion
    }
}
