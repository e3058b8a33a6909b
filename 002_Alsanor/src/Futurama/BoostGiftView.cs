/*
 * Presents the boost gift popup. Write-only properties push the strings supplied by the mediator
 * into TextMeshPro labels. Setting the boost type swaps the large icon by destroying the icon
 * container's children and instantiating a prefab chosen by the type's name. OnContinue forwards
 * the button press to subscribers of onContinue.
 */
using UnityEngine;
using TMPro;
using System;

namespace Alsanor.Futurama
{

    public class BoostGiftView : WireableView, IBoostGiftView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI buttonTextLabel;
        public TextMeshProUGUI amountLabel;
        public GameObject iconContainer;

        private Action _onContinue;

        public event Action onContinue {
            add {
                _onContinue += value;
            }
            remove {
                _onContinue -= value;
            }
        }

        #region IBoostGiftView implementation

        public string title {
            set {
                titleLabel.text = value;
            }
        }

        public string subtitle {
            set {
                subtitleLabel.text = value;
            }
        }

        public string info {
            set {
                infoLabel.text = value;
            }
        }

        public string buttonText {
            set {
                buttonTextLabel.text = value;
            }
        }

        public string amount {
            set {
                amountLabel.text = value;
            }
        }

        public BoostType type
        {
            set
            {
                // Object.Destroy takes effect after the current frame's update, so removing
                // children while iterating the transform does not disturb the loop.
                foreach (Transform child in iconContainer.transform)
                {
                    UnityEngine.Object.Destroy (child.gameObject);
                }

                // The path uses the enum name, so a value of Hailstorm loads
                // Prefabs/UI/Boosts/LargeIcons/Hailstorm.
                var path = string.Format ("Prefabs/UI/Boosts/LargeIcons/{0}", value);
                ViewUtilitites.CreateChildObjectFromPrefab(path, iconContainer);
            }
        }

        #endregion

        #region Methods to be called by action components

        public void OnContinue ()
        {
            // Expects the mediator to have subscribed in WireUp, because the backing delegate is
            // null until a handler is added.
            _onContinue ();
        }

        #endregion
    }
}
