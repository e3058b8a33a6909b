/*
 * StrangeIoC signal that carries a ReturnValue<bool> as its only argument.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CheckWinningConditionsSignal : Signal<ReturnValue<bool>>
    {
    }
}
