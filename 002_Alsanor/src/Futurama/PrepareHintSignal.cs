/*
 * StrangeIoC signal without arguments; Dispatch() passes nothing to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class PrepareHintSignal : Signal
    {
    }
}
