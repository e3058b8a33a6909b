/*
 * Failure popup contract: three write-only texts are pushed in, and onRetry and onClose are raised
 * back out.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IPurchaseFailedView : IWireableView, IMediatableView
    {
        event Action onRetry;
        event Action onClose;
        string titleText { set; }
        string infoText { set; }
        string retryButtonText { set; }
    }
}
