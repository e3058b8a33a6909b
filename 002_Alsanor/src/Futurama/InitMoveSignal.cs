/*
 * Payload-free StrangeIoC signal; listeners are invoked with no arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class InitMoveSignal : Signal
    {
    }
}
