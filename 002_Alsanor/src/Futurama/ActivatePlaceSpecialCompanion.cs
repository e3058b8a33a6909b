/*
 * Runs a companion that replaces the item at the activated cell with a special item. The cell must
 * hold a colored item and nothing that blocks swaps or input. The old item is removed and scored,
 * and its hitpoints are recorded as lost. Then whatever sits at the index is initialized as the
 * special and written back to the board. The check, old item handling and initialization are
 * virtual for subclasses.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public class ActivatePlaceSpecialCompanion : ActivateCompanion
    {
        [Inject] public IItemFactory itemFactory { get; set; }
        [Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        public override void Execute()
        {
            if (CanPlaceSpecial(activatedIndex))
            {
                AddSpecial(activatedIndex);
                ActivatedCompanion();
                EnterRenderCompanionActivation();
            }
        }

        protected virtual bool CanPlaceSpecial(int index)
        {
            var items = board.GetItemsAt(index);
            var swapBlocking = false;
            var inputBlocking = false;
            var hasColor = false;
            foreach (var item in items)
            {
                swapBlocking |= item.HasComponent(CId.SwapBlocking);
                inputBlocking |= item.HasComponent(CId.InputBlocking);
                hasColor |= item.HasComponent(CId.ItemColor);
            }

            // All three conditions are checked across every item in the stack.
            return !(swapBlocking) && inputBlocking == false && hasColor;
        }

        protected virtual void AddSpecial(int index, float delay = 0f)
        {
            var item = board.GetItemAt(LayerId.Items, index);
            // A positive delay is stored on the old item before it is handled, and again on what
            // sits at the index afterwards. With a delay of 0 neither gets a Delay component.
            if (delay > 0f)
            {
                var delayed = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                delayed.delay = delay;
            }

            HandleOldItem(item, index);

            // The index is read again because HandleOldItem dispatches a removal that may change
            // what the board holds there.
            var spawned = board.GetItemAt(LayerId.Items, index);

            if (delay > 0f)
            {
                var delayed = spawned.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                delayed.delay = delay;
            }
            
            InitSpecial(spawned, index);
            board.SetItemAt(LayerId.Items, spawned, index);
        }

        protected virtual void HandleOldItem(Entity item, int index)
        {
            // The removal drops the view and asks for no spawn. Hitpoints lost are the item's
            // Hitpoints amount, or 1 when it has none.
            removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });
            var hitpoints = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
            var registerHitpoints = item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
            registerHitpoints.amount = hitpoints;
        }

        protected virtual void InitSpecial(Entity item, int index)
        {
            // By default the special is a normal gem of Color1.
            itemFactory.InitNormalGem(item, index, ColorId.Color1);
        }
    }
}
