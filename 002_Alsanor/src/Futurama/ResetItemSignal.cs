/*
 * StrangeIoC signal that carries one Entitas.Entity to listeners on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ResetItemSignal : Signal<Entitas.Entity>
    {
    }
}
