/*
 * StrangeIoC signal declared without generics; listeners take no parameters.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class EnterRenderRefillingSignal : Signal
    {
    }
}
