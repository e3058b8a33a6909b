/*
 * Reward popup contract: five write-only texts, including the currency amount as a string, and
 * three events for invite, ask-for-lives and close.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IRewardPopupView : IWireableView, IMediatableView
    {
        event Action onInvite;
        event Action onAskForLives;
        event Action onClose;
        string titleText { set; }
        string desciptionText { set; }
        string currencyAmountText { set; }
        string inviteButtonText { set; }
        string askForLivesButtonText { set; }
    }
}
