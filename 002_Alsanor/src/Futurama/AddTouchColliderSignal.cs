/*
 * StrangeIoC signal that dispatches two floats followed by an int to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class AddTouchColliderSignal : Signal<float, float, int> {
    }
}
