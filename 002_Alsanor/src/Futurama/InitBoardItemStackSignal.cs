/*
 * StrangeIoC signal that dispatches an int, a LayerId-to-Entity dictionary and a bool.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class InitBoardItemStackSignal : Signal<int, IDictionary<LayerId, Entity>, bool>
    {
    }
}
