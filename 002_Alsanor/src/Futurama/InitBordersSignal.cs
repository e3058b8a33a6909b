/*
 * StrangeIoC signal that hands its listeners a single IList<int> argument.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class InitBordersSignal : Signal<IList<int>>
    {
    }
}
