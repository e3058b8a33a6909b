/*
 * Drives the ship skin carousel. RefreshView turns the ship definitions into view entries: it
 * hides ships that are neither unlockable nor owned and repeats the list until it has at least
 * seven entries. It also records which entry is the equipped skin. Next and previous move a
 * wrapped index and tell the view to shift. Selecting an owned skin equips it, saves and tracks
 * it, and then closes. Selecting a locked skin sends the player to the collections screen. Closing
 * hides the ships, fades the world map music back in, and dispatches "!Close" once the loading
 * screen has started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama {
    public class ShipSelectorMediator : ManagedMediator<IShipSelectorView>  {
        #region DI
        [Inject]
        public ILoadingScreenService loadingScreen { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IShips ships { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public ShowCollectionsSignal showCollections { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }

        [Inject]
        public IUIState uiState { get; set; }
        #endregion

        /// <summary>
        /// Set from positions in the listed carousel ships and wrapped by the ships.shipsData Count
        /// when moving next or previous.
        /// </summary>
        int _currentShipIndex;

        /// <summary>
        /// Besides the view events, it listens for Facebook login so the carousel can be rebuilt
        /// while the screen is open.
        /// </summary>
        public override void OnRegister() {
            base.OnRegister();
            view.onClose += OnClosePressed;
            view.onNext += OnNext;
            view.onPrevious += OnPrevious;
            view.onSelect += OnSelect;
            facebookService.onLogin += OnFacebookLogin;
        }

        public override void OnRemove() {
            base.OnRemove();
            view.onClose -= OnClosePressed;
            view.onNext -= OnNext;
            view.onPrevious -= OnPrevious;
            view.onSelect -= OnSelect;
            facebookService.onLogin -= OnFacebookLogin;
        }

        /// <summary>
        /// The ship objects are created only when the loading screen finishes, with no extra delay
        /// (0f).
        /// </summary>
        protected override void OnShow() {
            base.OnShow();

            loadingScreen.FinishLoading(() => {
                view.InitShips(user.shipData.currentShipSkin);
            }, 0f);
        }

        /// <summary>
        /// A ship is skipped only when it is both not unlockable and not owned, so an owned skin
        /// always appears even if its unlock condition no longer holds.
        /// </summary>
        public override void RefreshView() {
            var shipsCount = ships.shipsData.Count;

            var shipViewData = new List<ShipSelectorView.ShipViewData>(shipsCount);

            for (int i = 0; i < shipsCount; i++) {
                var shipId = ships.shipsData[i].shipId;

                if (!IsShipUnlockable(ships.shipsData[i]) && !user.shipData.unlockedShipSkins.Contains(shipId)) {
                    continue;
                }
                var unlockType = ships.shipsData[i].unlockType;

                if (user.shipData.currentShipSkin == shipId) {
                    // Taken before the Add, so the count equals the index the equipped ship is
                    // about to get in the list.
                    _currentShipIndex = shipViewData.Count;
                }

                var unlocked = user.shipData.unlockedShipSkins.Contains(shipId);
                var selected = user.shipData.currentShipSkin == shipId;

                shipViewData.Add(new ShipSelectorView.ShipViewData {
                    shipSkin = shipId,
                    unlocked = unlocked,
                    selected = selected,

                    shipNameText = localizationService.GetText($"ui_ship_selector_ship_name_{shipId.ToString().ToLower()}"),
                    shipUnlockInfoText = GetUnlockText(ships.shipsData[i]),
                    unlockType = unlockType,
                    buttonText = GetButtonText(shipId, unlocked, selected),
                });
            }

            // Copies of the visible set are appended until there are at least 7 entries; for
            // example 3 visible ships grow to 6 and then 9 entries, while 7 or more are left as
            // they are. The recorded current index points into the first copy.
            var twoKeep = new List<ShipSelectorView.ShipViewData>(shipViewData);
            while (shipViewData.Count < 7) {
                shipViewData.AddRange(twoKeep);
            }

            view.Setup(shipViewData, _currentShipIndex);
            view.titleText = localizationService.GetText("ui_ship_selector_title");
            base.RefreshView();
        }

        /// <summary>
        /// The key suffix is the lowercased unlock type; only Collections unlocks pass an argument,
        /// the localized name of the ship's collection, into the text.
        /// </summary>
        string GetUnlockText(Ships.ShipData shipData) {
            var localizationKey = $"ui_ship_selector_unlock_info_{shipData.unlockType.ToString().ToLower()}";
            var result = string.Empty;
            var collectionName = string.Empty;

            switch (shipData.unlockType) {
                case Ships.UnlockType.Collections:
                    collectionName = localizationService.GetText("ui_collection_name_" + shipData.collectionId);
                    result = localizationService.GetText(localizationKey, collectionName);
                    break;
                default:
                    result = localizationService.GetText(localizationKey);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Locked ships show the cards button text even if they are selected; unlocked ships show
        /// "equipped" when selected and "select" otherwise.
        /// </summary>
        string GetButtonText(ShipId shipSkin, bool unlocked, bool selected) {
            var localizationKey = "ui_ship_selector_select_button";
            if (!unlocked) {
                localizationKey = "ui_ship_selector_cards_button";
            } else if (selected) {
                localizationKey = "ui_ship_selector_equipped_button";
            }

            return localizationService.GetText(localizationKey);
        }

        /// <summary>
        /// Only Collections unlocks can fail here: the collection must exist and the user's level
        /// progress must be at least its unlockWorldLevel. Every other unlock type counts as
        /// unlockable.
        /// </summary>
        bool IsShipUnlockable(Ships.ShipData shipData) {
            var unlockable = true;
            switch (shipData.unlockType) {
                case Ships.UnlockType.Collections:
                    var collection = collections.GetCollection(shipData.collectionId);
                    unlockable = collection != null && user.levelProgress >= collection.unlockWorldLevel;
                    break;
            }

            return unlockable;
        }

        /// <summary>
        /// Ignored while input is blocked; otherwise the index wraps forward, for example 4 of 5
        /// becomes 0, and the carousel shifts left to bring the next ship to the center.
        /// </summary>
        void OnNext() {
            if (!IsAcceptingInput()) {
                return;
            }

            var shipsCount = ships.shipsData.Count;
            _currentShipIndex = (_currentShipIndex + 1) % shipsCount;

            view.MoveLeft();
        }

        void OnPrevious() {
            if (!IsAcceptingInput()) {
                return;
            }

            var shipsCount = ships.shipsData.Count;
            // Adding shipsCount keeps the left operand non-negative, because C# % keeps the sign
            // of the dividend; for example 0 with 5 ships gives (0 - 1 + 5) % 5 = 4.
            _currentShipIndex = (_currentShipIndex - 1 + shipsCount) % shipsCount;

            view.MoveRight();
        }

        /// <summary>
        /// Picking the already equipped skin just runs the normal close path, which also records a
        /// close event.
        /// </summary>
        void OnSelect(ShipId shipId) {
            if (!IsAcceptingInput()) {
                return;
            }

            if (shipId == user.shipData.currentShipSkin) {
                OnClosePressed();
                return;
            }

            if (user.shipData.unlockedShipSkins.Contains(shipId)) {
                SelectShip(shipId);
            } else {
                // Locked skin: the ships are hidden and the UI state records the ship selector as
                // the referrer before the collections screen is requested.
                view.PrepareHide();
                uiState.collections.referralCollections = UIState.Collections.Referral.ShipSelector;
                showCollections.Dispatch();
            }
        }

        /// <summary>
        /// Re-creates the ship objects and then rebuilds the entries, so the carousel reflects the
        /// state after login.
        /// </summary>
        void OnFacebookLogin() {
            view.InitShips(user.shipData.currentShipSkin);
            RefreshView();
        }

        /// <summary>
        /// The refresh runs right after the skin changes, so the entries and button texts mark the
        /// new skin as equipped before the screen closes; the save is dispatched without forcing.
        /// </summary>
        void SelectShip(ShipId shipId) {
            user.shipData.currentShipSkin = shipId;
            RefreshView();
            TrackSelectShip(shipId, user.shipData.unlockedShipSkins.Count);

            var forceSaveData = false;
            saveUser.Dispatch(forceSaveData);

            Close();
        }

        /// <summary>
        /// Tracks the close event with the current unlocked-skin count, then closes, but only when
        /// input is accepted.
        /// </summary>
        void OnClosePressed() {
            IfAcceptingInput(() => {
                TrackClose(user.shipData.unlockedShipSkins.Count);
                Close();
            });
        }

        protected override void OnBackButtonPressed() {
            OnClosePressed();
        }

        /// <summary>
        /// Marks the view as animating out before the loading screen starts; the actual "!Close"
        /// dispatch happens in the loading callback.
        /// </summary>
        void Close() {
            view.PrepareHide();
            audioService.FadeIn(MusicStreamId.WorldMap);
            _viewState = UIFlow.ViewState.AnimatingOut;

            // Copied into a local so the callback uses the signal held when Close ran, instead of
            // reading the property later.
            var managedViewEvent_ = managedViewEvent;

            loadingScreen.StartLoading(() => {
                managedViewEvent_.Dispatch("!Close");
            });
        }

        /// <summary>
        /// Sends a "Ship" event with st1 set to the action and ei1 set to the number of unlocked
        /// skins; TrackSelectShip adds the chosen skin as st2.
        /// </summary>
        void TrackClose(int shipsUnlockedCount) {
            var customDimensions = new Dictionary<string, object>
            {
                { "st1", "Close" },
                { "ei1", shipsUnlockedCount }
            };

            trackingService.TrackEvent("Ship", customDimensions);
        }

        void TrackSelectShip(ShipId shipId, int shipsUnlockedCount) {
            var customDimensions = new Dictionary<string, object>
            {
                { "st1", "Select" },
                { "st2", shipId.ToString() },
                { "ei1", shipsUnlockedCount }
            };

            trackingService.TrackEvent("Ship", customDimensions);
        }
    }
}
