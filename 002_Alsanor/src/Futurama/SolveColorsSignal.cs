/*
 * StrangeIoC signal that carries a ReturnValue<ColorId> and a List<int>.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class SolveColorsSignal : Signal<ReturnValue<ColorId>, List<int>>
    {
    }
}
