/*
 * StrangeIoC signal with no payload; listeners are invoked without arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleRefillingSignal : Signal
    {
    }
}
