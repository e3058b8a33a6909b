/*
 * StrangeIoC signal without parameters; dispatching it triggers the registered listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterCleanUpSignal : Signal
    {
    }
}
