/*
 * Stops the move hint started by PrepareHint. When suggestions exist, each hinted item that still
 * has a view gets an Idle event, and both hinted items and suggested moves are cleared. Clearing
 * them ends PrepareHint's rescheduling chain.
 */
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class ResetHint : Command
    {
        [Inject] public IBoard board { get; set; }
        [Inject] public IHint hint { get; set; }

        public override void Execute()
        {
            if (hint.suggestedMoves.Count > 0) {
                for (int i = 0; i < hint.hintedItems.Count; i++) {
                    Entity item = hint.hintedItems[i];
                    ResetEffects(item);
                }

                hint.hintedItems.Clear();
                hint.suggestedMoves.Clear();
            }
        }

        private void ResetEffects(Entity item)
        {
            ViewComponent viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
            // Items lacking a view component or a view get no Idle event.
            if (viewComponent != null && viewComponent.view != null) {
                ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                var evt = new ItemEvents.Event { id = ItemEventId.Idle };
                events.events.Add(evt);
            }
        }
    }
}
