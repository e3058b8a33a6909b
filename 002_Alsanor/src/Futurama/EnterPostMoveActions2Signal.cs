/*
 * StrangeIoC signal that takes no arguments, so Dispatch() needs no payload.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterPostMoveActions2Signal : Signal
    {
    }
}
