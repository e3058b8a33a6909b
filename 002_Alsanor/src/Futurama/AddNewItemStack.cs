/*
 * Board commands for the strange command framework. Each reads its inputs from [Inject]
 * properties, which are filled before Execute runs. One builds a new cell stack: a fresh entity
 * for each layer is stored on the board and then announced through a signal. One queues a dissolve
 * event on an item. One scans the items layer to decide whether viral spreading fires, and keeps a
 * counter in the shared IViralSpread object from one call to the next.
 */
using System.Collections.Generic;

using strange.extensions.command.impl;

using Entitas;


namespace Alsanor.Futurama
{
    public class AddNewItemStack : strange.extensions.command.impl.Command
    {
        [Inject]
        public int index { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        [Inject]
        public InitBoardItemStackSignal initBoardItemStack { get; set; }

        /// <summary>
        /// Creates exactly four entries, in the order Fields, Items, Covers, Tutorial, and
        /// dispatches only after all four are on the board, so listeners see a complete stack at
        /// index.
        /// </summary>
        public override void Execute()
        {
            var map = new Dictionary<LayerId, Entity>();

            AddToBoard(map, LayerId.Fields);
            AddToBoard(map, LayerId.Items);
            AddToBoard(map, LayerId.Covers);
            AddToBoard(map, LayerId.Tutorial);

            // Passing the visibility along means the signal's listeners get it together with the
            // entities.
            var isVisible = !board.IsInvisible(index);
            initBoardItemStack.Dispatch(index, map, isVisible);
        }


        /// <summary>
        /// Creates a new entity on every call and writes it both into map and into the board slot
        /// for layer at index, replacing whatever that slot held before.
        /// </summary>
        private void AddToBoard(IDictionary<LayerId, Entity> map, LayerId layer)
        {
            var item = repo.CreateEntity();
            map[layer] = item;
            board.SetItemAt(layer, item, index);
        }
    }

    public class AnimateDissolveItem : Command
    {
        [Inject]
        public Entity item { get; set; }

        public override void Execute()
        {
            // Gets the item's ItemEvents component through EnsureComponent, and the new event is
            // appended to its events list.
            var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

            var animation = new ItemEvents.Event
            {
                id = ItemEventId.Dissolve,
                keepDefaultAnimationsRunning = true,
            };

            // The delay is applied before the event is added to the list.
            animation.AddBaseDelay(item);
            events.events.Add(animation);
        }
    }

    public class CheckForViralSpreading : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IViralSpread viralSpread { get; set; }

        /// <summary>
        /// Example: a board with only factories and movesWithoutSpread at 0 goes to 1 without
        /// spreading; the next call with factories still present forces a spread and resets the
        /// counter to 0. Any plain viral item forces a spread every call.
        /// </summary>
        public override void Execute()
        {
            var virals = false;
            var factories = false;

            for (var i = 0; i < board.count; i++)
            {
                var item = board.GetItemAt(LayerId.Items, i);
                // A viral item that also has Factory counts only as a factory; only non-factory
                // virals set virals.
                if (item.HasComponent(CId.Viral))
                {
                    if (item.HasComponent(CId.Factory))
                        factories = true;
                    else
                        virals = true;
                }

                // The scan stops early only once a plain viral is found, because that alone
                // decides the result; finding a factory keeps the scan going in case a plain viral
                // follows.
                if (virals)
                    break;
            }

            var forceSpread = virals || (factories && viralSpread.movesWithoutSpread > 0);

            if (forceSpread)
            {
                viralSpread.isSpreading = true;
                viralSpread.movesWithoutSpread = 0;
            }
            else if (factories)
            {
                // With no viral items of either kind, neither branch runs and the counter is left
                // unchanged.
                viralSpread.movesWithoutSpread++;
            }
        }
    }
}
