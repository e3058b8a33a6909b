/*
 * Success popup contract: write-only title, info and continue-button texts, with onClose as its
 * only event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IPurchaseSuccessfulView : IWireableView, IMediatableView
    {
        event Action onClose;
        string titleText { set; }
        string infoText { set; }
        string continueButtonText { set; }
    }
}
