/*
 * Moves each entity marked ToMoveNibblonian by one cell. It picks a random neighbour, preferring
 * one whose item or field is eatable by nibblonians, and falls back to an empty neighbour. On a
 * move it dispatches an eat at the target cell, swaps the nibblonian with the target's item
 * through two move signals, and queues a MoveNibblonian event with the direction. ToMoveNibblonian
 * is removed either way, so a nibblonian with no usable neighbour stays put until it is marked
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class MoveNibblonianSystem : SolvovioSystem
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public MoveItemToSignal moveTo { get; set; }

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        [Inject]
        public EatItemSignal eatItem { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        /// <summary>
        /// Upper bound of the random start offset, which spreads the start times of nibblonians
        /// moving in the same run.
        /// </summary>
        private const float JITTER = 0.5f;
        /// <summary>
        /// Extra wait added before the eat, on top of the random offset.
        /// </summary>
        private const float EATING_DELAY = 0.3f;

        protected override int[] GetTypeIds()
        {
            return new[]
            {
                CId.ToMoveNibblonian
            };
        }

        protected override void Process(Entity item)
        {
            int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
            List<int> indexNeighbors = new List<int>(board.GetNeighborIndices(index));
            int targetIndex = -1;

            // Shuffling in place also randomises the order PickEmptyNeighbor sees, since it
            // receives this same list.
            indexNeighbors.Shuffle();

            foreach (int neighborIndex in indexNeighbors)
            {
                IList<Entity> items = board.GetItemsAt(neighborIndex);
                Entity neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                Entity neighborField = board.GetItemAt(LayerId.Fields, neighborIndex);

                // The target must be eatable through its item or its field. Its item must not stop
                // destruction, and nothing in the cell may prevent the move.
                if ((neighborItem.HasComponent(CId.EatableByNibblonian)
                   || neighborField.HasComponent(CId.EatableByNibblonian))
                   && !neighborItem.HasComponent(CId.DestroyStopping)
                   && !items.HasComponent(CId.PreventNibblonianMove))
                {
                    targetIndex = neighborIndex;
                    break;
                }
            }

            if(targetIndex < 0)
            {
                targetIndex = PickEmptyNeighbor(indexNeighbors);
            }

            if(targetIndex >= 0)
            {
                // Example: if NextFloat returns 0.4, the offset is 0.2. The eat fires at 0.5, and
                // the move starts at 0.2 plus the configured movement delay.
                float delay = SeededRandom.NextFloat() * JITTER;
                eatItem.Dispatch(new EatItemOptions
                {
                    targetIndex = targetIndex,
                    sourceIndex = targetIndex,
                    delay = delay + EATING_DELAY
                });

                SwapWithItemAtTarget(item, index, targetIndex, delay + settings.view.nibblonianMovementDelay);

                ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event itemEvent = new ItemEvents.Event()
                {
                    id = ItemEventId.MoveNibblonian,
                };
                itemEvent.options["direction"] = board.GetDirection(index, targetIndex);
                itemEvent.delay = delay;
                events.events.Add(itemEvent);
            }
            item.RemoveComponent(CId.ToMoveNibblonian);
        }

        /// <summary>
        /// Returns the first neighbour, in shuffled order, whose item is Empty and whose cell
        /// allows the move, or -1 when none does.
        /// </summary>
        private int PickEmptyNeighbor(List<int> neighborIndicies)
        {
            foreach(int neighborIndex in neighborIndicies)
            {
                IList<Entity> items = board.GetItemsAt(neighborIndex);
                Entity neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                if(neighborItem.HasComponent(CId.Empty) && !items.HasComponent(CId.PreventNibblonianMove))
                {
                    return neighborIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Both moves share delay and duration and update board positions. The target's item slides
        /// into the nibblonian's cell while the nibblonian takes the target cell. The target's base
        /// delay is set to the animation duration, so its later events wait for the slide.
        /// </summary>
        private void SwapWithItemAtTarget(Entity item, int index, int targetIndex, float delay)
        {
            var targetItem = board.GetItemAt(LayerId.Items, targetIndex);
            targetItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay).delay = settings.view.nibblonianMoveAnimationDuration;

            moveTo.Dispatch(new MoveItemData
            {
                delay = delay,
                item = targetItem,
                originIndex = targetIndex,
                targetIndex = index,
                duration = settings.view.nibblonianMoveAnimationDuration,
                shouldBounce = false,
                updateBoardPosition = true
            });

            moveTo.Dispatch(new MoveItemData
            {
                delay = delay,
                item = item,
                originIndex = index,
                targetIndex = targetIndex,
                duration = settings.view.nibblonianMoveAnimationDuration,
                shouldBounce = false,
                updateBoardPosition = true
            });
        }
    }
}
