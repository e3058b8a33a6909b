/*
 * Plain StrangeIoC signal; its Dispatch call passes no data along.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterScoringSignal : Signal
    {
    }
}
