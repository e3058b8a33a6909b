/*
 * StrangeIoC signal that dispatches a Combo list, an int list and a bool.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {
    public class FindCombosSignal : Signal<IList<Combo>, IList<int>, bool>{}
}
