/*
 * StrangeIoC signal that dispatches a ReturnValue<bool> with a DistributeColors.ValueObject.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class DistributeColorsSignal : Signal<ReturnValue<bool>, DistributeColors.ValueObject>
    {
    }
}
