/*
 * StrangeIoC signal that dispatches an IList<Combo> together with a bool.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ProcessCombosSignal : Signal<IList<Combo>, bool>
    {
    }
}
