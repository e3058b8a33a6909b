/*
 * StrangeIoC signal with no data; dispatching it invokes listeners without arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class RespawnMagnetsSignal : Signal
    {
    }
}
