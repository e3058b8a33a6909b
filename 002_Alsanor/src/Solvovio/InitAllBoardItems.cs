/*
 * Populates a newly sized board. It dispatches one item-stack creation for each board index, then
 * border setup for all indices, then initialises the chests against the board.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Solvovio
{
    public class InitAllBoardItems : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public AddNewItemStackSignal addNewItemStack { get; set; }

        [Inject]
        public InitBordersSignal initBorders { get; set; }

        [Inject]
        public IChests chests { get; set; }

        public override void Execute()
        {
            for (int i = 0; i < board.count; i++)
            {
                addNewItemStack.Dispatch(i);
            }

            // Borders are set only after every index has had its stack dispatched, because
            // InitBorders reads the Fields-layer item and its neighbours at each index.
            initBorders.Dispatch(board.allIndices);

            chests.Init(board);
        }

        private void AddIdleEvent(LayerId layer, int index)
        {
            var item = board.GetItemAt(layer, index);
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var itemEvent = new ItemEvents.Event {id = ItemEventId.Idle};
            itemEvents.events.Add(itemEvent);
        }
    }
}
