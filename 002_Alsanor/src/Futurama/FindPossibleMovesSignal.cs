/*
 * StrangeIoC signal that dispatches PossibleMove and int lists plus a bool flag.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {
    public class FindPossibleMovesSignal : Signal<IList<PossibleMove>, IList<int>, bool>{}
}
