/*
 * Rating prompt contract with three outcome events (rate, decline and remind later) and one
 * write-only text for each label and button.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IRateUsView : IWireableView, IMediatableView
    {
        event Action onRateUs;
        event Action onDecline;
        event Action onRemindMeLater;
        string titleText { set; }
        string captionText { set; }
        string rateUsText { set; }
        string declineText { set; }
        string remindMeLaterText { set; }
    }
}
