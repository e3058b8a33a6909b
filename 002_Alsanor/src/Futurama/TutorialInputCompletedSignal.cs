/*
 * StrangeIoC signal with no payload; dispatching it notifies the listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class TutorialInputCompletedSignal : Signal
    {
    }
}
