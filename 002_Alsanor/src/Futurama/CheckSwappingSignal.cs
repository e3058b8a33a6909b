/*
 * Payload-less StrangeIoC signal; Dispatch() calls listeners without arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CheckSwappingSignal : Signal
    {
    }
}
