/*
 * StrangeIoC signal that hands its listeners an IList of Entitas entities.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleDroppingSignal : Signal<IList<Entity>>
    {
    }
}
