/*
 * Sums the Hitpoints amounts of every board item whose type is a type winning condition, leaving
 * out Dirt, and returns the total through the injected ReturnValue.
 */
namespace Alsanor.Futurama
{
    public class CalculateObjectiveHitpoints : strange.extensions.command.impl.Command
    {
        [Inject]
        public ReturnValue<int> amount { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        public override void Execute()
        {
            var hitpoints = 0;
            for (int i = 0, len = board.allIndices.Count; i < len; ++i)
            {
                var index = board.allIndices[i];
                // Every item at the index is checked, whatever its layer, so stacked objective
                // items all count.
                var items = board.GetItemsAt(index);
                for (int j = 0, jLen = items.Count; j < jLen; ++j)
                {
                    var item = items[j];
                    // Items lacking either an ItemType or a Hitpoints component add nothing.
                    if (item.HasComponent(CId.ItemType) && item.HasComponent(CId.Hitpoints))
                    {
                        var type = item.GetComponent<ItemType>(CId.ItemType);
                        if (this.objectives.typeWinningConditions.ContainsKey(type.id) && type.id != ItemTypeId.Dirt)
                        {
                            var itemHitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
                            // E.g. two objective items with 3 and 2 hitpoints give a total of 5.
                            hitpoints += itemHitpoints.amount;
                        }
                    }
                }
            }

            amount.value = hitpoints;
        }
    }
}
