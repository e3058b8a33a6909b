/*
 * Warning popup contract with three info texts and one button label; it declares onClose and
 * onContinue events next to OnClose and OnContinue methods.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IShutdownWarningView : IWireableView, IMediatableView
    {
        event Action onClose;
        event Action onContinue;

        string titleText { set; }
        string infoText { set; }
        string extraText { set; }

        string buttonLabelText { set; }

        void OnClose();
        void OnContinue();
    }
}
