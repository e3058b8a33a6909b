/*
 * Renders the boost purchase popup. SetPackages rebuilds the package list from config: with
 * several packages it instantiates one package view per entry, and with exactly one it reuses the
 * fixed single package view. Each package's buy event is forwarded as onPurchase with that
 * package's index. Tutorial mode shows the overlay that matches the single or multiple layout and
 * disables the close buttons. HideTutorial and OnClose re-enable those buttons.
 */
using UnityEngine;
using Alsanor.Futurama;
using TMPro;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Pairs a boost type with its icon object, so a package view can show only the icon for the
    /// current type.
    /// </summary>
    [Serializable]
    public class IconForType
    {
        public BoostType type;
        public GameObject icon;
    }

    public class BoostPurchaseView : WireableView, IBoostPurchaseView
    {
        #region Fields

        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public List<TextMeshProUGUI> tutorialTextLabels;
        public TextMeshProUGUI singleFreeTextLabel;
        public TextMeshProUGUI mutliFreeTextLabel;
        public GameObject packagePrefab;
        public GameObject packageContainer;
        public GameObject iconContainer;
        public GameObject multipePackagesPanel;
        public GameObject singleTutorialOverlay;
        public GameObject multipleTutorialOverlay;
        public BuyBoostPackageView singlePackageView;
        public List<Button> closeButtons;
        public Material tutorialStencilMaterial;

        /// <summary>
        /// Set by SetPackages and used by ShowTutorial to pick an overlay, so SetPackages must run
        /// first for the overlay to match the layout.
        /// </summary>
        private bool _isMultiple;
        /// <summary>
        /// Starting with empty delegates lets OnClose and OnPurchase run even with no subscribers.
        /// </summary>
        private Action _onClose = delegate () {};
        private Action<int> _onPurchase = delegate (int index) {};

        public event Action onClose {
            add {
                _onClose += value;
            }
            remove {
                _onClose -= value;
            }
        }

        public event Action<int> onPurchase {
            add {
                _onPurchase += value;
            }
            remove {
                _onPurchase -= value;
            }
        }
        #endregion

        #region IBoostPurchaseView implementation

        public string titleText {
            set {
                title.text = value;
            }
        }

        public string captionText {
            set {
                caption.text = value;
            }
        }

        public string freeText {
            set {
                singleFreeTextLabel.text = value;
                mutliFreeTextLabel.text = value;
            }
        }

        public string tutorialText {
            set {
                foreach (var textLabel in tutorialTextLabels) {
                    textLabel.text = value;
                }
            }
        }

        public void SetPackages(
            BoostConfig.Package[] packages,
            string buyText,
            BoostType type,
            bool isTutorial) {
            
            // Clears the previously built package objects before the new set is created.
            foreach (Transform child in packageContainer.transform)
            {
                UnityEngine.Object.Destroy (child.gameObject);

            }

            for (int i = 0; i < packages.Length; i++) {
                var package = packages[i];

                BuyBoostPackageView packageView;
                // The layout depends on the total count. For example, three packages create three
                // prefab instances, while one package fills the single view.
                if (packages.Length > 1) {
                    GameObject packageObject =
                        ViewUtilitites.CreateChildObjectFromPrefab(packagePrefab, packageContainer);

                    packageView = packageObject.GetComponent<BuyBoostPackageView>();

                    // In the tutorial only the first package is highlighted. The others lose their
                    // button, so only index 0 can be bought.
                    if (isTutorial) {
                        if (i == 0) {
                            packageView.ShowTutorialOverlay();
                        } else {
                            packageView.HideTutorialOverlay();
                            Button button = packageView.GetComponent<Button>();
                            if (button != null) {
                                button.enabled = false;
                            }
                        }
                    } else {
                        // HideTutorialOverlay also re-enables the button, undoing an earlier
                        // tutorial.
                        packageView.HideTutorialOverlay();
                    }
                } else {
                    packageView = singlePackageView;
                }

                packageView.index = i;
                packageView.buy = buyText;
                // An amount of 5 displays as "5x".
                packageView.amout = string.Format ("{0}x", package.amount);
                packageView.discount = package.discount;
                packageView.price = package.price.ToString();
                packageView.type = type;

                // Clicks on a package flow through OnPurchase to the mediator's handler with this
                // package's index.
                packageView.onBuy+= OnPurchase;
            }
            _isMultiple = packages.Length > 1;
            // With zero packages, both the single view and the multiple panel are hidden.
            singlePackageView.gameObject.SetActive(packages.Length == 1);
            multipePackagesPanel.SetActive (_isMultiple);

            if (isTutorial) {
                ShowTutorial ();
            } else {
                HideTutorial ();
            }
        }

        #endregion

        #region Methods to be called by action components

        public void OnClose ()
        {
            // Close buttons are re-enabled before subscribers are notified, undoing any tutorial
            // lock.
            foreach (var closeButton in closeButtons) {
                closeButton.enabled = true;
            }

            _onClose ();
        }

        public void OnPurchase (int index)
        {
            _onPurchase (index);
        }

        public BoostType type
        {
            set
            {
                foreach (Transform child in iconContainer.transform)
                {
                    UnityEngine.Object.Destroy (child.gameObject);
                }

                // The enum name selects the prefab under LargeIcons, in the same way as the other
                // boost popups.
                var path = string.Format ("Prefabs/UI/Boosts/LargeIcons/{0}", value);
                ViewUtilitites.CreateChildObjectFromPrefab(path, iconContainer);
            }
        }

        public void ShowTutorial() {
            if (_isMultiple) {
                multipleTutorialOverlay.SetActive (true);
                singleTutorialOverlay.SetActive (false);
            } else {
                singleTutorialOverlay.SetActive (true);
                multipleTutorialOverlay.SetActive (false);
            }

            // Disabling the buttons blocks closing while the tutorial shows; the mediator also
            // ignores close in that mode.
            foreach (var closeButton in closeButtons) {
                closeButton.enabled = false;
            }
        }

        public void HideTutorial() {
            multipleTutorialOverlay.SetActive (false);
            singleTutorialOverlay.SetActive (false);

            foreach (var closeButton in closeButtons) {
                closeButton.enabled = true;
            }
        }
         
        #endregion
    }
}
