using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    // happens when the Swap Item was accepted
    public class AcceptItemSwapBoostSignal : Signal
    {
    }
}
