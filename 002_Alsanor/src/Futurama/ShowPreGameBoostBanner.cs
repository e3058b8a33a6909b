/*
 * StrangeIoC signal whose dispatch hands listeners a single BoostType value.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ShowPreGameBoostBanner : Signal<BoostType>
    {
    }
}
