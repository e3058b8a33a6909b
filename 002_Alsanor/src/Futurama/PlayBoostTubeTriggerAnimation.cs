/*
 * Strange signal whose listeners receive the BoostType given at dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class PlayBoostTubeTriggerAnimation:Signal<BoostType>
    {
    }
}
