/*
 * StrangeIoC signal that passes an IList of Entitas entities to listeners.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindActivatedSignal : Signal<IList<Entity>>
    {
    }
}
