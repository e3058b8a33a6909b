/*
 * Passive view for the shutdown dialog. The mediator writes the four texts, and the two button
 * handlers only raise the matching events. Those events start with empty handlers, so they can be
 * raised without a null check.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class ShutdownWarningView:WireableView,IShutdownWarningView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI extraLabel;
        public TextMeshProUGUI buttonLabel;

        public event Action onClose = delegate{};
        public event Action onContinue = delegate{};

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string infoText
        {
            set { infoLabel.text = value; }
        }

        public string extraText
        {
            set { extraLabel.text = value; }
        }

        public string buttonLabelText
        {
            set { buttonLabel.text = value; }
        }

        public void OnClose()
        {
            onClose();
        }

        public void OnContinue()
        {
            onContinue();
        }
    }
}
