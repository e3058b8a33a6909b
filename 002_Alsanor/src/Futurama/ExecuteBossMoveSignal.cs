/*
 * StrangeIoC signal with no payload; dispatching it just invokes the listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ExecuteBossMoveSignal : Signal
    {
    }
}
