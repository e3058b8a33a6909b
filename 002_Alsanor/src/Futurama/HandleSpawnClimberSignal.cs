/*
 * No-argument StrangeIoC signal whose listeners take an empty parameter list.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleSpawnClimberSignal : Signal
    {
    }
}
