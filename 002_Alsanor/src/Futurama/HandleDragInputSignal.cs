/*
 * StrangeIoC signal that delivers one PairData value to each listener on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleDragInputSignal : Signal<PairData>
    {
    }
}
