/*
 * A strange signal that delivers an int and an Entitas entity to its listeners.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class SpawnItemSignal : Signal<int, Entity> { }
}
