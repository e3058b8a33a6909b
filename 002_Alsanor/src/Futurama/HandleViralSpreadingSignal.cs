/*
 * StrangeIoC signal with no type arguments and therefore no payload.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleViralSpreadingSignal : Signal
    {
    }
}
