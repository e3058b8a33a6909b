/*
 * Purchase failed popup whose setters write the title, info and retry button texts into their
 * labels. The retry and close button callbacks re-raise onRetry and onClose. Both events start
 * with empty handlers, so raising them never needs a null check.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class PurchaseFailedView : WireableView, IPurchaseFailedView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI retryButtonLabel;
        
        public event Action onRetry = () => { };
        public event Action onClose = () => { }; 

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }

        public string infoText
        {
            set
            {
                infoLabel.text = value;
            }
        }

        public string retryButtonText
        {
            set
            {
                retryButtonLabel.text = value;
            }
        }

        public void OnRetry()
        {
            onRetry();
        }

        public void OnClose()
        {
            onClose();
        }
    }
}
