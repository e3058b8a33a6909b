/*
 * Shows the update prompt. It exposes write-only text setters for its three labels, and OnUpdate
 * raises onUpdate for the mediator when the button is pressed.
 */
using UnityEngine;
using TMPro;
using System;

namespace Alsanor.Solvovio
{
    public class UpdateView : WireableView, IUpdateView
    {
        /// <summary>
        /// The event starts with an empty delegate, so OnUpdate does not throw when nothing is
        /// subscribed.
        /// </summary>
        public event Action onUpdate = new Action (delegate { });

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI updateLabel;
        public TextMeshProUGUI captionLabel;

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }

        public string updateText
        {
            set
            {
                updateLabel.text = value;
            }
        }

        public string captionText
        {
            set
            {
                captionLabel.text = value;
            }
        }

        public void OnUpdate()
        {
            onUpdate();
        }
    }
}
