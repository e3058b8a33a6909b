/*
 * StrangeIoC signal that carries a List<int> plus a FindExplosionTargets.Arguments value.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindExplosionTargetsSignal : Signal<List<int>, FindExplosionTargets.Arguments>
    {
    }
}
