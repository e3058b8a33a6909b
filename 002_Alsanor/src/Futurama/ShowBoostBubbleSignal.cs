/*
 * StrangeIoC signal that carries a bool and a BoostType per dispatch.
 */
namespace Alsanor.Futurama {
    using strange.extensions.signal.impl;

    public class ShowBoostBubbleSignal : Signal<bool, BoostType> {
    }
}
