/*
 * StrangeIoC signal whose listeners receive one bool value per dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindAndDissolveCombosSignal : Signal<bool>
    {
    }
}
