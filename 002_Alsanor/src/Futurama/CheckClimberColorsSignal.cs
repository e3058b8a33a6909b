/*
 * StrangeIoC signal that passes one List<int> to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CheckClimberColorsSignal : Signal<List<int>>
    {
    }
}
