/*
 * Declares a StrangeIoC signal whose listeners receive no arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class AcceptHitAllItemsBoostSignal : Signal
    {
    }
}
