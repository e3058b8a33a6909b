/*
 * Shows one purchasable boost package. The purchase view sets its buy label, amount, discount,
 * price, type and index. OnBuy reports that index through onBuy, so the parent can tell which
 * package was chosen. Hiding the tutorial overlay also re-enables any Button on the same object.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Futurama
{

    public class BuyBoostPackageView : MonoBehaviour
    {
        #region Fields

        public TextMeshProUGUI buyText;
        public TextMeshProUGUI amountText;
        public TextMeshProUGUI discountText;
        public GameObject discountBadge;
        public TextMeshProUGUI priceText;
        public IconForType[] icons;
        public GameObject tutorialOverlay;

        /// <summary>
        /// Starts as an empty delegate, so OnBuy does nothing rather than fail when no one has
        /// subscribed.
        /// </summary>
        private Action<int> _onBuy = delegate (int index) {};

        public event Action<int> onBuy {
            add {
                _onBuy += value;
            }
            remove {
                _onBuy -= value;
            }
        }
        #endregion

        #region BuyBoostPackageView implementation

        public string buy {
            set {
                buyText.text = value;
            }
        }

        public string amout {
            set {
                amountText.text = value;
            }
        }

        public int discount {
            set {
                discountText.text = string.Format("{0}%", value);
                // A discount of 0 hides the badge, while 20 shows "20%".
                discountBadge.SetActive (value != 0);
            }
        }

        public string price {
            set {
                priceText.text = value;
            }
        }

        public BoostType type {
            set {
                // Activates only the icons whose type matches, and hides all of them if none
                // match.
                foreach(var obj in icons) {
                    obj.icon.SetActive(obj.type == value);
                }
            }
        }

        /// <summary>
        /// The position in the package array, assigned by BoostPurchaseView.SetPackages.
        /// </summary>
        public int index { get; set; }

        #endregion

        #region Methods to be called by action components

        public void OnBuy ()
        {
            _onBuy (index);
        }

        public void ShowTutorialOverlay() {
            tutorialOverlay.SetActive (true);
        }

        public void HideTutorialOverlay() {
            Button button = GetComponent<Button>();
            if (button != null) {
                button.enabled = true;
            }

            tutorialOverlay.SetActive (false);
        }
        #endregion
    }
}
