/*
 * Parameterless StrangeIoC signal; its listeners are called without any payload.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class OnGameWinSignal : Signal
    {
        
    }
}
