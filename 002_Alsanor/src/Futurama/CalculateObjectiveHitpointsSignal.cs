/*
 * StrangeIoC signal whose sole argument is a ReturnValue<int> instance.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CalculateObjectiveHitpointsSignal : Signal<ReturnValue<int>>
    {
    }
}
