/*
 * Progress popup contract with a single write-only info text and no events.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IPurchaseInProgressView : IWireableView, IMediatableView
    {
        string infoText { set; }
    }
}
