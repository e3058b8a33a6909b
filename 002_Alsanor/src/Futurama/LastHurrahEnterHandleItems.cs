/*
 * Starts the last-hurrah fireworks. Execute activates every activatable item on the board that is
 * not yet activated, then enters the LastHurrahHandleItems phase. This order means the activation
 * state is already in place when that phase begins.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class LastHurrahEnterHandleItems : Command
    {
        [Inject] public IBoard board { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public IGamePhases phases { get; set; }

        public override void Execute()
        {
            ActivateItems();
            phases.Enter(PhaseType.LastHurrahHandleItems);
        }

        // Start activating the board fireworks
        public bool ActivateItems()
        {
            // Becomes true once any item is newly activated; items already carrying Activated are
            // skipped, so a repeated call finds nothing and returns false.
            bool isSomethingActive = false;

            IList<int> indices = board.allIndices;
            for (int i = 0, count = indices.Count; i < count; i++) {
                int index = indices[i];
                Entity item = board.GetItemAt(LayerId.Items, index);
                if (item.HasComponent(CId.Activatable)) {
                    if (!item.HasComponent(CId.Activated)) {
                        item.AddComponent<Activated>(CId.Activated);
                        Delay delay = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                        // Each item gets a base delay of SeededRandom.NextFloat() times the
                        // fireworks animation duration, so the activations are staggered rather
                        // than simultaneous.
                        delay.delay = SeededRandom.NextFloat() * settings.view.lastHurrahFireworksAnimationDuration;
                        IList<Entity> itemStack = board.GetItemsAt(index);
                        // Every entity in the cell's stack, not only the item itself, has
                        // HitStopping and DestroyStopping prevented.
                        for (int j = 0; j < itemStack.Count; j++) {
                            Entity stackItem = itemStack[j];
                            stackItem.PreventComponent(CId.HitStopping);
                            stackItem.PreventComponent(CId.DestroyStopping);
                        }

                        // for firework items without effects (dirt-gem/iron-gem) set value to 1, so they will get destroyed with their animation
                        if (item.HasComponent(CId.Exploding)) {
                            Exploding exploding = item.GetComponent<Exploding>(CId.Exploding);
                            exploding.amount = 1;
                        }

                        isSomethingActive = true;
                    }
                }
            }

            return isSomethingActive;
        }
    }
}
