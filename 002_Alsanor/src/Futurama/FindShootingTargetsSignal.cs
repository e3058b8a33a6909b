/*
 * StrangeIoC signal that carries a List<int> plus a FindShootingTargets.Arguments value.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindShootingTargetsSignal : Signal<List<int>, FindShootingTargets.Arguments>
    {
    }
}
