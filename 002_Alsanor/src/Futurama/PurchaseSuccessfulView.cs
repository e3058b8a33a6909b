/*
 * Purchase-success popup view: setters write into three labels, and OnClose raises onClose, which
 * PurchaseSuccessfulMediator subscribes in WireUp and removes in TearDown.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class PurchaseSuccessfulView : WireableView, IPurchaseSuccessfulView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI continueButtonLabel;

        /// <summary>
        /// Has no empty default, so it stays null until a handler is attached.
        /// </summary>
        public event Action onClose;

        public string titleText { set { titleLabel.text = value; } }
        public string infoText { set { infoLabel.text = value; } }
        public string continueButtonText { set { continueButtonLabel.text = value; } }

        public void OnClose()
        {
            onClose();
        }
    }
}
