/*
 * Unity view for the regular-mode completion screen. The mediator sets four labels, and the
 * continue button's OnContinue raises onContinue.
 */
using System;
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class GameFinishedView : WireableView, IGameFinishedView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI buttonLabel;
        public TextMeshProUGUI captionLabel;
        public TextMeshProUGUI galleryUnlockLabel;

        /// <summary>
        /// The empty default delegate lets OnContinue run before any subscriber exists.
        /// </summary>
        public event Action onContinue = delegate { };

        public string titleText { set { titleLabel.text = value; } }
        public string buttonText { set { buttonLabel.text = value; } }
        public string captionText { set { captionLabel.text = value; } }
        public string galleryUnlockText { set { galleryUnlockLabel.text = value; } }

        public void OnContinue() { onContinue(); }
    }
}
