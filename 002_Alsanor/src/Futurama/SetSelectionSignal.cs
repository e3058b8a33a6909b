/*
 * StrangeIoC signal that dispatches an int and a bool to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class SetSelectionSignal : Signal<int, bool> { }
}
