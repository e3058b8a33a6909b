/*
 * Rating prompt view with three choices: rate, decline or remind later. Five write-only properties
 * fill its labels, and each public On method raises the event for the matching choice.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class RateUsView : WireableView, IRateUsView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI rateUs;
        public TextMeshProUGUI decline;
        public TextMeshProUGUI remindMeLater;

        /// <summary>
        /// Each event starts with an empty handler, so the On methods can be called before any
        /// mediator subscribes.
        /// </summary>
        public event Action onRateUs = () => { };
        public event Action onDecline = () => { };
        public event Action onRemindMeLater = () => { };

        public string titleText { set { title.text = value; } }
        public string captionText { set { caption.text = value; } }
        public string rateUsText { set { rateUs.text = value; } }
        public string declineText { set { decline.text = value; } }
        public string remindMeLaterText { set { remindMeLater.text = value; } }

        public void OnRateUs() { onRateUs(); }
        public void OnDecline() { onDecline(); }
        public void OnRemindMeLater() { onRemindMeLater(); }
    }
}
