/*
 * Passive view for a daily bucks offer popup. Write-only properties set the title, three
 * description, badge and price labels. OnClose and OnBuy forward button presses to events, and
 * SetFreeItemsVisible toggles a list of objects set in the inspector. All decisions come from
 * whoever sets these texts and subscribes to the events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class DailyBucksPopupView : WireableView, IDailyBucksPopupView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI description1Label;
        public TextMeshProUGUI description2Label;
        public TextMeshProUGUI description3Label;
        public TextMeshProUGUI badgeLabel;
        public List<GameObject> objectsToDisableOnFreeBucks;
        public TextMeshProUGUI priceLabel;

        /// <summary>
        /// Empty-delegate defaults make raising either event with no subscribers a no-op.
        /// </summary>
        public event Action onClose = () => { };
        public event Action onBuy = () => { };

        public string titleText {
            set {
                titleLabel.text = value;
            }
        }

        public string description1Text {
            set {
                description1Label.text = value;
            }
        }

        public string description2Text {
            set {
                description2Label.text = value;
            }
        }

        public string description3Text {
            set {
                description3Label.text = value;
            }
        }

        public string badgeText {
            set {
                badgeLabel.text = value;
            }
        }
        
        public string priceText {
            set {
                priceLabel.text = value;
            }
        }

        public void OnClose() {
            onClose();
        }

        public void OnBuy() {
            onBuy();
        }

        /// <summary>
        /// Every listed object gets the same active state: false hides them all, and an empty list
        /// does nothing.
        /// </summary>
        public void SetFreeItemsVisible(bool visible)
        {
            foreach(GameObject go in objectsToDisableOnFreeBucks)
                go.SetActive(visible);
        }
    }
}
