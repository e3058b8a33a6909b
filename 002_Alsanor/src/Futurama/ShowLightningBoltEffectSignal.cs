/*
 * StrangeIoC signal passing an ItemEventId, an Entity, a List<int> and a ColorId together.
 */
namespace Alsanor.Futurama {
    using System.Collections.Generic;
    using Entitas;
    using strange.extensions.signal.impl;

    public class ShowLightningBoltEffectSignal: Signal<ItemEventId, Entity, List<int>, ColorId>
    {
    }
}
