/*
 * Reward popup view offering invite, ask-for-lives and close actions. Its setters write the title,
 * description, currency amount and button labels, and its three On methods forward to the events.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class RewardPopupView : WireableView, IRewardPopupView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI currencyAmountLabel;
        public TextMeshProUGUI inviteButtonLabel;
        public TextMeshProUGUI askForLivesButtonLabel;

        /// <summary>
        /// Empty default handlers mean a button press with no subscriber does nothing instead of
        /// throwing.
        /// </summary>
        public event Action onInvite = () => { };
        public event Action onAskForLives = () => { };
        public event Action onClose = () => { };

        public string titleText { set { titleLabel.text = value; } }
        public string desciptionText { set { descriptionLabel.text = value; } }
        /// <summary>
        /// Takes a preformatted string, so any number formatting happens in the caller.
        /// </summary>
        public string currencyAmountText { set { currencyAmountLabel.text = value; } }
        public string inviteButtonText { set { inviteButtonLabel.text = value; } }
        public string askForLivesButtonText { set { askForLivesButtonLabel.text = value; } }

        public void OnInvite()
        {
            onInvite();
        }

        public void OnAskForLives()
        {
            onAskForLives();
        }

        public void OnClose()
        {
            onClose();
        }
    }
}
