/*
 * StrangeIoC signal that passes one Entitas Entity together with a bool.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HitItemSignal : Signal<Entity, bool>
    {
    }
}
