/*
 * Parameterless StrangeIoC signal; listeners are called with nothing passed.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterHandleItemsSignal : Signal
    {
    }
}
