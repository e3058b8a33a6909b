/*
 * Displays the boost unlocked popup. The mediator pushes localized strings into four labels and
 * sets the boost type, which replaces the large icon prefab under the icon container. OnContinue
 * relays the button press to subscribers of onContinue.
 */
using System;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{

    public class BoostUnlockedView : WireableView, IBoostUnlockedView
    {
        #region View object references

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI buttonTextLabel;
        public GameObject iconContainer;

        #endregion

        #region Private fields

        private Action _onContinue;

        #endregion

        #region IBoostUnlockedView implementation

        public event Action onContinue {
            add {
                _onContinue += value;
            }
            remove {
                _onContinue -= value;
            }
        }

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

        public BoostType type {
            set {

                // Children are destroyed at the end of the frame, so the new icon is added before
                // the old one disappears and only one remains once the frame finishes.
                foreach (Transform child in iconContainer.transform)
                {
                    UnityEngine.Object.Destroy (child.gameObject);
                }

                // For example, BoostType.TileClear loads Prefabs/UI/Boosts/LargeIcons/TileClear.
                var path = string.Format ("Prefabs/UI/Boosts/LargeIcons/{0}", value);
                ViewUtilitites.CreateChildObjectFromPrefab(path, iconContainer);
            }
        }

        #endregion

        #region Methods to be called by action components

        public void OnContinue ()
        {
            // The delegate is null until the mediator subscribes in WireUp.
            _onContinue ();
        }

        #endregion
    }
}
