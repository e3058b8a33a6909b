/*
 * Request popup view: setters fill the title, info and two button labels, and OnInvite,
 * OnAskForLifes and OnClose raise events that SendRequestsMediator subscribes in WireUp and
 * removes in TearDown.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class SendRequestsView : WireableView, ISendRequestsView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI inviteButtonLabel;
        public TextMeshProUGUI askForLivesButtonLabel;

        /// <summary>
        /// Default empty handlers keep these events callable with no subscriber.
        /// </summary>
        public event Action onInvite = () => { };
        /// <summary>
        /// Spelled onAskForLifes; the mediator subscribes under this exact name.
        /// </summary>
        public event Action onAskForLifes = () => { };
        public event Action onClose = () => { };

        public string titleText { set { titleLabel.text = value; } }
        public string infoText { set { infoLabel.text = value; } }
        public string inviteButtonText { set { inviteButtonLabel.text = value; } }
        public string askForLivesButtonText { set { askForLivesButtonLabel.text = value; } }

        public void OnInvite() { onInvite(); }
        public void OnAskForLifes() { onAskForLifes(); }
        public void OnClose() { onClose(); }
    }
}
