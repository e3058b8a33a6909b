/*
 * StrangeIoC signal that delivers a single int to listeners per dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleTapInputSignal : Signal<int>
    {
    }
}
