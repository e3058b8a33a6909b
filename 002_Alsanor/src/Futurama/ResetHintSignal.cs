/*
 * Parameterless StrangeIoC signal; listeners receive no data when it is dispatched.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ResetHintSignal : Signal
    {
    }
}
