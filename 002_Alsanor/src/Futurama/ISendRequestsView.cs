/*
 * Requests popup contract with write-only title, info and two button texts, and three events for
 * inviting, asking for lives and closing.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISendRequestsView : IWireableView, IMediatableView
    {
        event Action onInvite;
        event Action onAskForLifes;
        event Action onClose;
        string titleText { set; }
        string infoText { set; }
        string inviteButtonText { set; }
        string askForLivesButtonText { set; }
    }
}
