/*
 * View contract whose text fields are all write-only, so the caller pushes strings in; SetLayout
 * picks a layout by BoostType, and onClose is the only event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IPreGameBoostsTutorialSuccessView : IWireableView, IMediatableView
    {
        event Action onClose;

        void SetLayout(BoostType type);

        string titleText { set; }
        string infoText { set; }
        string rememberText { set; }
        string continueText { set; }
        string bucksText { set; }
    }
}
