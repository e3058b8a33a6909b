/*
 * Purchase in progress screen whose only input is the info text written into infoLabel.
 */
using TMPro;

namespace Alsanor.Futurama
{
    public class PurchaseInProgressView : WireableView, IPurchaseInProgressView
    {
        public TextMeshProUGUI infoLabel;

        public string infoText
        {
            set
            {
                infoLabel.text = value;
            }
        }
    }
}
