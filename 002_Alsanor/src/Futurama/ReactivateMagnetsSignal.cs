/*
 * Argument-free StrangeIoC signal that merely notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ReactivateMagnetsSignal : Signal
    {
    }
}
