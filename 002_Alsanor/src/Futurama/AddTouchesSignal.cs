/*
 * StrangeIoC signal with no payload; Dispatch simply notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class AddTouchesSignal : Signal
    {
    }
}
