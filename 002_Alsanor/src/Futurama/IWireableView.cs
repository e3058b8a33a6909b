/*
 * A mediatable view that accepts an orientated view and can be refreshed on demand.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IWireableView : IMediatableView
    {
        IOrientatedView orientatedView { set; }
        void Refresh();
    }
}
