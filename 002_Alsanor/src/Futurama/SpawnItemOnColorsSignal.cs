/*
 * StrangeIoC signal that dispatches a ReturnValue<ColorId>, a string, a List<int> and an int.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class SpawnItemOnColorsSignal : Signal<ReturnValue<ColorId>, string, List<int>, int>
    {
    }
}
