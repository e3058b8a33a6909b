/*
 * StrangeIoC signal that passes one Entitas Entity to its listeners.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class RefillGemSignal : Signal<Entity>
    {
    }
}
