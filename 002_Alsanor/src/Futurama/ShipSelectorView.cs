/*
 * Draggable carousel view for ship skins. Setup must run before InitShips, because InitShips reads
 * the stored entries to create one SpaceshipView per entry and places the layout on the equipped
 * ship. Each move shifts the circular layout, then refreshes the text, spin and tints from the
 * layout's center index. Button and drag input is passed on to the mediator as events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama {
    public class ShipSelectorView : DragableView, IShipSelectorView {
        public SpaceshipView shipPrefab;
        public Transform shipContainer;
        public CircularLayout shipLayout;

        public FacebookConnectButtonView facebookButton;
        public Button selectButton;

        /// <summary>
        /// Tints used by RefreshHighlight, graded by distance from the center ship; lockedTint
        /// replaces focusTint when the centered ship is locked.
        /// </summary>
        public Color lockedTint;
        public Color focusTint;
        public Color secoundTint;
        public Color thirdTint;
        public Color backrowTint;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI shipNameLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI buttonLabel;

        public GameObject lockedIcon;
        public GameObject collectionIcon;

        /// <summary>
        /// Per-entry data built by the mediator; the list may hold repeated entries so the carousel
        /// has enough slots.
        /// </summary>
        public class ShipViewData {
            public ShipId shipSkin;
            public bool unlocked;
            public bool selected;
            public Ships.UnlockType unlockType;

            public string shipNameText;
            public string shipUnlockInfoText;
            public string buttonText;
        }

        List<ShipViewData> _shipViewData;
        SpaceshipView[] _ships;
        Sequence _tweenSquence;

        /// <summary>
        /// The events start as empty delegates, so raising them with no subscriber does not throw.
        /// </summary>
        public event Action onNext = () => {};
        public event Action onPrevious = () => {};
        public event Action onClose = () => {};
        public event Action<ShipId> onSelect = ship => {};

        public string titleText {
            set {
                titleLabel.text = value;
            }
        }

        public string shipNameText {
            set {
                shipNameLabel.text = value;
            }
        }

        public string infoText {
            set {
                infoLabel.text = value;
            }
        }

        public string buttonText {
            set {
                buttonLabel.text = value;
            }
        }

        /// <summary>
        /// Degrees per second, since it is scaled by Time.deltaTime; 36 gives one full turn every
        /// 10 seconds.
        /// </summary>
        const float ROTATION_SPEED = 36f;

        public void Setup(List<ShipViewData> shipData, int currentShipIndex) {
            _shipViewData = shipData;
            RefreshText(currentShipIndex);
        }

        /// <summary>
        /// Existing children are removed first, so calling this again rebuilds the carousel. With
        /// repeated entries the last match wins; for example, with 9 entries and the skin at 1, 4
        /// and 7, the layout starts at 7.
        /// </summary>
        public void InitShips(ShipId currentShip) {
            var shipCount = _shipViewData.Count;

            _ships = new SpaceshipView[shipCount];
            var currentShipIndexInArray = 0;
            shipContainer.transform.RemoveAllChildren();

            for (int i = 0; i < shipCount; i++) {
                var shipGameObject = ViewUtilitites.CreateChildObjectFromPrefab(shipPrefab.gameObject, shipContainer.gameObject);
                _ships[i] = shipGameObject.GetComponent<SpaceshipView>();
                _ships[i].SetShip(_shipViewData[i].shipSkin.ToString());

                if (_shipViewData[i].shipSkin == currentShip) {
                    currentShipIndexInArray = i;
                }
            }

            shipLayout.Init(currentShipIndexInArray);
            RefreshTextAndShips();
        }

        public void MoveRight() {
            shipLayout.MoveRight();
            RefreshTextAndShips();
        }

        public void MoveLeft() {
            shipLayout.MoveLeft();
            RefreshTextAndShips();
        }

        /// <summary>
        /// The Facebook button and the select button are exact opposites: the Facebook button shows
        /// only for a locked FacebookLogin ship, and the select button shows in every other case.
        /// </summary>
        void RefreshText(int currentShipIndex) {
            var shipViewData = _shipViewData[currentShipIndex];
            shipNameText = shipViewData.shipNameText;
            infoText = shipViewData.shipUnlockInfoText;
            buttonText = shipViewData.buttonText;
            lockedIcon.SetActive(!shipViewData.unlocked);
            collectionIcon.SetActive(shipViewData.unlockType == Ships.UnlockType.Collections);
            facebookButton.gameObject.SetActive(!shipViewData.unlocked && shipViewData.unlockType == Ships.UnlockType.FacebookLogin);
            selectButton.gameObject.SetActive(shipViewData.unlocked || shipViewData.unlockType != Ships.UnlockType.FacebookLogin);
        }

        /// <summary>
        /// StopAllCoroutines ends the previous ship's spin, so only the centered ship keeps
        /// turning; it also stops any other coroutine on this component.
        /// </summary>
        void RefreshTextAndShips() {
            RefreshText(shipLayout.centerIndex);

            StopAllCoroutines();
            StartCoroutine(RotateShipRoutine(shipLayout.centerIndex));
            RefreshHighlight();
        }

        /// <summary>
        /// Hides all ship objects and the lock icon before leaving or switching screens.
        /// </summary>
        public void PrepareHide() {
            var shipCount = _ships.Length;
            for (int i = 0; i < shipCount; i++) {
                _ships[i].gameObject.SetActive(false);
            }

            lockedIcon.SetActive(false);
        }

        /// <summary>
        /// Every ship is reset to the back-row tint, then written from the outside in, so later
        /// writes win when indices overlap. For example, with 3 ships and center 0, index 2 and
        /// index 1 first get thirdTint and are then overwritten with secoundTint.
        /// </summary>
        public void RefreshHighlight() {
            var shipCount = _ships.Length;
            for (int i = 0; i < shipCount; i++) {
                _ships[i].SetTint(backrowTint);
                _ships[i].SetParticlesActive(false);
            }

            var centerIndex = shipLayout.centerIndex;
            _ships[Mod(centerIndex + 2, shipCount)].SetTint(thirdTint);
            _ships[Mod(centerIndex - 2, shipCount)].SetTint(thirdTint);
            _ships[Mod(centerIndex + 1, shipCount)].SetTint(secoundTint);
            _ships[Mod(centerIndex - 1, shipCount)].SetTint(secoundTint);

            _ships[centerIndex].SetTint(_shipViewData[centerIndex].unlocked ? focusTint : lockedTint);
            _ships[centerIndex].SetParticlesActive(true);
        }

        /// <summary>
        /// Loops forever; it ends only when RefreshTextAndShips stops it.
        /// </summary>
        IEnumerator RotateShipRoutine(int shipIndex) {
            var ship = _ships[shipIndex];

            while (true) {
                ship.transform.Rotate(Vector3.up, ROTATION_SPEED * Time.deltaTime, Space.Self);
                yield return null;
            }
        }

        #region event handlers
        /// <summary>
        /// Drag gestures map onto the same next and previous events as the buttons.
        /// </summary>
        public override void OnGoRight() {
            OnNext();
        }

        public override void OnGoLeft() {
            OnPrevious();
        }

        public void OnNext() {
            onNext();
        }

        public void OnPrevious() {
            onPrevious();
        }

        public void OnClose() {
            onClose();
        }

        /// <summary>
        /// Reports the entry currently at the layout's center.
        /// </summary>
        public void OnSelect() {
            onSelect(_shipViewData[shipLayout.centerIndex].shipSkin);
        }
        #endregion

        /// <summary>
        /// A modulo that never goes negative, unlike plain %; for example Mod(-1, 9) = (-1 % 9 + 9)
        /// % 9 = 8.
        /// </summary>
        int Mod(int x, int m) {
            return (x % m + m) % m;
        }
    }
}
