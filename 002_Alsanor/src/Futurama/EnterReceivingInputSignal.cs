/*
 * No-payload StrangeIoC signal; listeners receive no values on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterReceivingInputSignal : Signal
    {
    }
}
