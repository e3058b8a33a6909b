/*
 * StrangeIoC signal that delivers a single Combo to each listener.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ScoreComboSignal : Signal<Combo>
    {
    }
}
