/*
 * Argument-free StrangeIoC signal; listeners are invoked with no data.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CheckForViralSpreadingSignal : Signal
    {
    }
}
