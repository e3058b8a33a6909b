/*
 * StrangeIoC signal that carries one MoveItemData value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class MoveItemToSignal : Signal<MoveItemData>{}
}
