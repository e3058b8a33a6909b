/*
 * Connect button contract: a write-only label, active and visible flags, a readable canLogout
 * flag, and one click event.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISocialIDConnectButtonView : IMediatableView
    {
        event Action onClick;

        string loginButtonText { set; }

        bool isActive { set; }
        bool isVisible { set; }

        bool canLogout { get; }
    }
}
