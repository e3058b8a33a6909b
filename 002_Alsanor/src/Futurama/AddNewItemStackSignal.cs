/*
 * StrangeIoC signal whose listeners receive a single int argument on dispatch.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class AddNewItemStackSignal : Signal<int> {}
}
