/*
 * StrangeIoC signal with no arguments; Dispatch() notifies listeners without data.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleMagnetoAnimationDoneSignal : Signal
    {
    }
}
