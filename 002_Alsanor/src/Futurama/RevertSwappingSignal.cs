/*
 * StrangeIoC signal with no payload types; Dispatch needs no arguments.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class RevertSwappingSignal : Signal
    {
    }
}
