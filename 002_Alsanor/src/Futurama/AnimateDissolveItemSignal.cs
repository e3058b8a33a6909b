/*
 * StrangeIoC signal that hands one Entitas Entity to each listener.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class AnimateDissolveItemSignal : Signal<Entity>
    {
    }
}
