/*
 * Connects the collections screen to game state. It turns each collection into view data through a
 * signal, groups the results by tab, and puts unlocked collections ahead of locked ones. It then
 * decides which tab and scroll position to show and stores the grouped data in uiState.
 * RefreshView drives that rebuild, and OnHide saves the tab and scroll position that the next
 * DisplayCollections restores. View events are handled only while input is accepted. They record
 * tracking, set uiState fields for the next screen, and dispatch a named managed-view event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Solvovio
{
    public class CollectionsMediator : ManagedMediator<ICollectionsView>
    {
        [Inject] public ICollections collections {get;set;}
        [Inject] public IUser user {get;set;}
        [Inject] public ILoadingScreenService loadingScreenService {get;set;}
        [Inject] public IUIState uiState {get;set;}
        [Inject] public TrackCollectionsSignal trackCollectionsSignal {get;set;}
        [Inject] public GetCollectionViewDataSignal getCollectionViewData {get;set;}
        [Inject] public ITrackingService trackingService { get; set; }

        /// <summary>
        /// Subscribes to the same six view events that TearDown removes, so the two lists must stay
        /// in step.
        /// </summary>
        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onCollectingReward += OnCollectingReward;
            view.onCardPressed += OnCardPressed;
            view.onAddCards += OnAddCards;
            view.onClaimCards += OnClaimCards;
            view.onTabPressed += OnTabPressed;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onCollectingReward -= OnCollectingReward;
            view.onCardPressed -= OnCardPressed;
            view.onAddCards -= OnAddCards;
            view.onClaimCards -= OnClaimCards;
            view.onTabPressed -= OnTabPressed;
        }

        /// <summary>
        /// The open event is tracked only after the loading screen finishes.
        /// </summary>
        protected override void OnShow() {
            base.OnShow();
            loadingScreenService.FinishLoading(TrackOpen);
        }

        /// <summary>
        /// Clears the referral and sets the desired index back to the -1 sentinel. It keeps the
        /// scroll position and tab, so that a later DisplayCollections with no target falls into
        /// the restore branch.
        /// </summary>
        protected override void OnHide() {
            uiState.collections.referralCollections = UIState.Collections.Referral.None;
            uiState.collections.desiredScrollPositionIndex = -1;
            uiState.collections.previousScrollPosition = view.scrollPosition;
            uiState.collections.previousActiveTabName = uiState.collections.activeTabName;

            base.OnHide();
        }

        public override void RefreshView()
        {
            DisplayCollections();
        }

        /// <summary>
        /// Nothing is sent when the referral maps to an empty tracking string.
        /// </summary>
        private void TrackOpen() {
            string open = UIState.Collections.ReferralToTrackingString(uiState.collections.referralCollections);
            if(!string.IsNullOrEmpty(open)) {
                TrackingCall.CollectionsData parms = new TrackingCall.CollectionsData
                {
                    data = new Dictionary<string, object>{
                        {"type", "Open"},
                        {"st1", open},
                    }
                };
                trackCollectionsSignal.Dispatch(parms);
            }
        }

        /// <summary>
        /// The tab and scroll position are chosen in priority order: a desired index set during the
        /// rebuild, then the tab and position saved on hide, then index 0 of the currency-reward
        /// tab. The scroll is applied on the next frame through the view.
        /// </summary>
        private void DisplayCollections() {
            RefreshTabbedCollections();
            if (uiState.collections.desiredScrollPositionIndex != -1) {
                SetActiveTab(uiState.collections.activeTabName);

                int scrollPosI = uiState.collections.desiredScrollPositionIndex;
                view.SetScrollPositionNextFrame(view.GetScrollPosition(scrollPosI, true));
            } else if(!string.IsNullOrEmpty(uiState.collections.previousActiveTabName)) {
                SetActiveTab(uiState.collections.previousActiveTabName);
                view.SetScrollPositionNextFrame(uiState.collections.previousScrollPosition);
            }
            else {
                SetActiveTab(UIState.Collections.CollectionRewardTypeToTabName(Collection.Reward.Type.Currency));
                view.SetScrollPositionNextFrame(view.GetScrollPosition(0, true));
            }
            view.titleText = localizationService.GetText("ui_collections_overview_title");
            view.getMoreCardsText = localizationService.GetText("ui_collections_overview_button_getmore");
            view.newCardsText = localizationService.GetText("ui_collections_overview_button_new");
            view.amountCardsToClaim = user.collectionsData.cardsToClaim.Count;
            UpdateTabNotificationCounts();
        }

        /// <summary>
        /// The index is the position within the tab after sorting, which is what the view scrolls
        /// by. When a collection's id matches targetReward it wins, and targetReward is cleared so
        /// later refreshes do not jump to it again. Otherwise the last claimable collection visited
        /// sets the target, unless the screen was reached back from claiming rewards.
        /// </summary>
        private void RefreshTabbedCollections() {
            Dictionary<string, List<CollectionViewData>> tabbedCollections = new Dictionary<string, List<CollectionViewData>>();
            bool targetFound = false;
            for (int i = 0, max = collections.collections.Count; i < max; i++) {
                var collection = collections.collections[i];
                var returnVal = new ReturnValue<CollectionViewData>();
                getCollectionViewData.Dispatch( collection, returnVal);
                var collectionData = returnVal.value;
                var tabName = UIState.Collections.GetTabNameForCollection(collection);

                if (!tabbedCollections.ContainsKey(tabName)) {
                    tabbedCollections[tabName] = new List<CollectionViewData>();
                }
                tabbedCollections[tabName].Add(collectionData);
            }

            tabbedCollections = SortCollectionsOnLocked(tabbedCollections);
            foreach (var collection in tabbedCollections) {
                int index = 0;
                foreach (var cData in collection.Value) {
                    if (cData.canClaim && uiState.collections.referralClaimRewards != UIState.Collections.Referral.Collections && !targetFound) {
                        uiState.collections.desiredScrollPositionIndex = index;
                        uiState.collections.activeTabName = collection.Key;
                    }

                    // When targetReward is set, each compared collection must have at least one
                    // reward, because only rewards[0] is checked.
                    if (!string.IsNullOrEmpty(uiState.collections.targetReward) && uiState.collections.targetReward == cData.rewards[0].characterId) {
                        uiState.collections.desiredScrollPositionIndex = index;
                        uiState.collections.activeTabName = collection.Key;
                        uiState.collections.targetReward = string.Empty;
                        targetFound = true;
                    }
                    index++;
                }
            }
            uiState.collections.tabbedCollections = tabbedCollections;
        }

        /// <summary>
        /// A stable split: within each tab, unlocked entries keep their order and come first. For
        /// example, [L1, U1, L2, U2] becomes [U1, U2, L1, L2].
        /// </summary>
        private Dictionary<string, List<CollectionViewData>> SortCollectionsOnLocked(Dictionary<string, List<CollectionViewData>> collectionToSort) {
            Dictionary<string, List<CollectionViewData>> sortedCollection = new Dictionary<string, List<CollectionViewData>>();

            foreach (var collection in collectionToSort) {
                List<CollectionViewData> subCollection = new List<CollectionViewData>();
                List<CollectionViewData> lockedSubCollection = new List<CollectionViewData>();
                List<CollectionViewData> unLockedSubCollection = new List<CollectionViewData>();
                foreach (var cData in collection.Value) {
                    if (cData.locked) {
                        lockedSubCollection.Add(cData);
                    }
                    else {
                        unLockedSubCollection.Add(cData);
                    }
                }
                subCollection = unLockedSubCollection;
                subCollection.AddRange(lockedSubCollection);
                sortedCollection[collection.Key] = subCollection;
            }

            return sortedCollection;
        }

        /// <summary>
        /// Each tab's badge shows how many of its collections can be claimed right now.
        /// </summary>
        private void UpdateTabNotificationCounts()
        {
            foreach (var tab in uiState.collections.tabbedCollections) {
                string tabName = tab.Key;
                int count = tab.Value.Count(x => x.canClaim);
                view.SetTabNotificationCount(tabName, count);
            }
        }

        /// <summary>
        /// An unknown tab name is logged and ignored, which leaves the previous tab and its
        /// collections in place.
        /// </summary>
        private void SetActiveTab(string tabName)
        {
            if (!uiState.collections.tabbedCollections.ContainsKey(tabName)) {
                Log.Error("Couldn't find collections tab with name: " + tabName);
                return;
            }

            uiState.collections.activeTabName = tabName;
            view.SetCollections(uiState.collections.tabbedCollections[tabName], tabName);
        }

        private void OnClose()
        {
            IfAcceptingInput(()=>{
                audioService.Play(AudioId.NegativeButton);
                audioService.Play(AudioId.PopupDisappearing);

                // Copied into a local so that the deferred loading callback dispatches on the
                // event object captured when close was pressed.
                var managedViewEvent_ = managedViewEvent;

                loadingScreenService.StartLoading(()=>{
                    if(uiState.collections.referralCollections == UIState.Collections.Referral.Lost) {
                        managedViewEvent_.Dispatch("!ReturnToLost");
                    }
                    else {
                        managedViewEvent_.Dispatch("!Close");
                    }
                });
            });
        }

        private void OnCollectingReward(string id)
        {
            IfAcceptingInput(()=>{
                uiState.collections.claimRewardCollectionId = id;
                // Marking the referral as Collections stops RefreshTabbedCollections from
                // auto-targeting claimable entries when this screen is rebuilt.
                uiState.collections.referralClaimRewards = UIState.Collections.Referral.Collections;
                managedViewEvent.Dispatch("!ShowClaimRewards");
            });
        }

        private void OnAddCards()
        {
            IfAcceptingInput(()=>{
                TrackShopOpen();
                uiState.shop.startTab = "cards";
                uiState.shop.hideTabs = true;
                uiState.shop.context = UIState.Shop.Context.Collection;
                uiState.shop.referral = UIState.Shop.Referral.Collections;
                managedViewEvent.Dispatch("!ShowShop");
            });
        }

        private void OnClaimCards()
        {
            IfAcceptingInput(()=>{
                TrackShopOpen();
                managedViewEvent.Dispatch("!ClaimCards");
            });
        }

        private void TrackShopOpen() {
            TrackingCall.CollectionsData parms = new TrackingCall.CollectionsData
            {
                data = new Dictionary<string, object>{
                    {"type", "Shop"},
                    {"st1", "Open"},
                }
            };
            trackCollectionsSignal.Dispatch(parms);
        }

        private void OnCardPressed(string id)
        {
            IfAcceptingInput(()=>{
                var parms = new TrackingCall.CollectionsData
                {
                    data = new Dictionary<string, object>{
                        {"type", "Details"},
                        {"st1", id},
                    }
                };
                trackCollectionsSignal.Dispatch(parms);

                uiState.collections.cardToShow = id;
                managedViewEvent.Dispatch("!ShowCardDetails");
            });
        }

        private void OnTabPressed(string tabName)
        {
            IfAcceptingInput(()=>{
                SetActiveTab(tabName);
                var tabbedCollections = uiState.collections.tabbedCollections;

                // Scrolls to the last claimable collection in the tab. When none is claimable,
                // FindLastIndex returns -1 and Math.Max clamps it to 0, the top.
                int i = Math.Max(0, tabbedCollections[tabName].FindLastIndex(x => x.canClaim));

                view.SetScrollPositionNextFrame(view.GetScrollPosition(i, true));
            });
        }
    }
}
