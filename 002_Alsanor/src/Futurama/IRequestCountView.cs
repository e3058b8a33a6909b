/*
 * View contract that only receives a count through SetRequestCount.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IRequestCountView : IMediatableView
    {
        void SetRequestCount(int count);
    }
}
