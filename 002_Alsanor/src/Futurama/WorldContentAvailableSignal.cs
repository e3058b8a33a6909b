/*
 * Signal that takes a world index and a ReturnValue<bool> to hold the answer.
 */
using strange.extensions.signal.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class WorldContentAvailableSignal: Signal<int, ReturnValue<bool>>
    {
    }
}
