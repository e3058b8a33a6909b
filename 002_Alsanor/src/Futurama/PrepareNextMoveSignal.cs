/*
 * No-payload StrangeIoC signal whose Dispatch takes no parameters.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class PrepareNextMoveSignal : Signal
    {
    }
}
