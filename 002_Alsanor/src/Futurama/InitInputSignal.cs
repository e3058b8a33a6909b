/*
 * StrangeIoC signal with no payload; dispatching it just calls the listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class InitInputSignal : Signal
    {
    }
}
