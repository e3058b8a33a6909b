/*
 * StrangeIoC signal that carries an Entity and a RemoveAndScoreItem.Options value.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class RemoveAndScoreItemSignal : Signal<Entity, RemoveAndScoreItem.Options>
    {
    }
}
