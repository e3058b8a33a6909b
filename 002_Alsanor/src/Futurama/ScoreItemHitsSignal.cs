/*
 * StrangeIoC signal that passes one Entitas Entity to listeners per dispatch.
 */
using Entitas;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ScoreItemHitsSignal : Signal<Entity>
    {
    }
}
