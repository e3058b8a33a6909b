/*
 * StrangeIoC signal with zero type parameters, so Dispatch takes none.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterRenderDissolvingSignal : Signal
    {
    }
}
