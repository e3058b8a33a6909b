/*
 * Unity view of the Facebook login popup. The mediator fills its labels through setter-only
 * properties, and the close button's OnClose forwards to the onClose event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class FacebookLoginPopupView : WireableView, IFacebookLoginPopupView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI currencyAmountLabel;
        public TextMeshProUGUI currencyFreeLabel;
        public TextMeshProUGUI shipFreeLabel;
		
        /// <summary>
        /// The empty default delegate lets OnClose run safely before any mediator subscribes.
        /// </summary>
        public event Action onClose = delegate { };

        public string titleText { set { titleLabel.text = value; } }
        public string desciptionText { set { descriptionLabel.text = value; } }
        public string infoText { set { infoLabel.text = value; } }
		public string currencyAmountText { set { currencyAmountLabel.text = value; } }
		public string currencyFreeText { set { currencyFreeLabel.text = value; } }
		public string shipFreeText { set { shipFreeLabel.text = value; } }
		
        public void OnClose() { onClose(); }
    }
}
