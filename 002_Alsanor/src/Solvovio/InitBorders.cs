/*
 * For each index in the injected list, finds fields that carry a Borders component and queues an
 * Update event on them. The event lists which neighbour directions have no visible field.
 * InitAllBoardItems dispatches this with all board indices.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class InitBorders : Command
    {
        [Inject]
        public IList<int> indicies { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            foreach (int index in indicies)
            {
                Entity item = board.GetItemAt(LayerId.Fields, index);
                if (item.HasComponent(CId.Borders))
                {
                    var borderDirections = new List<int>();
                    // The six directions, 0 to 5, are checked in order. If neighbours 0 and 5 are
                    // null entities and neighbour 2 is invisible, the list is [0, 2, 5].
                    for (int direction = 0; direction < 6; direction++)
                    {
                        Entity field = board.GetNeighbor(LayerId.Fields, index, direction);
                        if (board.IsNullEntity(field) || field.HasComponent(CId.Invisible))
                        {
                            borderDirections.Add(direction);
                        }
                    }

                    // The event is added after any events already on the item, and the direction
                    // list travels in its options under the key "directions".
                    var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                    var itemEvent = new ItemEvents.Event {id = ItemEventId.Update};
                    itemEvent.options.Add("directions", borderDirections);
                    itemEvents.events.Add(itemEvent);
                }
            }
        }
    }
}
