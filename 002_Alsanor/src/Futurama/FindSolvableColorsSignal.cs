/*
 * StrangeIoC signal that passes a ColorId-to-int-list dictionary and a bool.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindSolvableColorsSignal : Signal<IDictionary<ColorId, IList<int>>, bool>
    {
    }
}
