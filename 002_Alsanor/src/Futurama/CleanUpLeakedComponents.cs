/*
 * Strips the ItemEventsBaseDelay component from every occupied item-layer slot. It walks indices 0
 * to board.count - 1 and skips empty slots.
 */
using UnityEngine;
using DG.Tweening;
using Substance.Experimental;
using DG;

namespace Alsanor.Futurama
{
    public class CleanUpLeakedComponents : strange.extensions.command.impl.Command
    {
        [Inject] public IBoard board { get; set; }

        public override void Execute()
        {
            RemoveUnusedAnimationDelays();

        }

        void RemoveUnusedAnimationDelays()
        {
            int i = 0;
            for (int length = board.count; i < length; i++)
            {
                var item = board.GetItemAt(LayerId.Items, i);
                if (item != null)
                {
                    item.PreventComponent(CId.ItemEventsBaseDelay);
                }
            }
        }
    }
}
