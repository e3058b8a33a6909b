/*
 * Runs a companion that bursts three adjacent columns centered on the activated cell. Each column
 * is walked from the activated row in both directions until an item blocks shooting and
 * explosions. Every cell passed is hit and collected for a delayed animation. A burster effect
 * entity is spawned for each column that lies on the board. Activation only happens when the cell
 * holds a usable colored item.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class ActivateColumnBursterCompanion : ActivateCompanion
    {
        [Inject] public HitCollateralSignal hitCollateral { get; set; }
        [Inject] public IAnimationHelper animationHelper { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public IItemFactory itemFactory { get; set; }
        [Inject] public IEntityCache repo { get; set; }

        public override void Execute()
        {
            if (CanPutBurster(activatedIndex))
            {
                var x = board.GetGridX(activatedIndex);
                var y = board.GetGridY(activatedIndex);
                var affectedIndices = new List<int>();

                // Despite the name, each call walks a column at a fixed x. Neighbors off the board
                // are skipped inside.
                DissolveRow(x, y, affectedIndices);
                DissolveRow(x - 1, y, affectedIndices);
                DissolveRow(x + 1, y, affectedIndices);
                
                animationHelper.AddDelayedAnimation(activatedIndex, affectedIndices, settings.view.bulletAnimationDelay);

                ActivatedCompanion();
                EnterRenderCompanionActivation();
            }
        }

        private void DissolveRow(int x, int y, List<int> affectedIndices)
        {
            // Out-of-range columns return before any effect is created, so at x = 0 only columns 0
            // and 1 get effects.
            if (x < 0 || x >= board.width) return;
            
            // Walks from row y to the last row, then from y - 1 back to row 0. A blocker at y
            // stops only the first walk.
            for (var i = y; i < board.height; i++)
            {
                var shouldExit = HandleBoardPosition(x, i, affectedIndices);
                if (shouldExit) break;
            }

            for (var i = y - 1; i >= 0; i--)
            {
                var shouldExit = HandleBoardPosition(x, i, affectedIndices);
                if (shouldExit) break;
            }
            
            AddColumnBursterEffect(x,y);
        }

        /// <summary>
        /// Returns true at a blocker, which ends that walk. The blocking cell itself is neither hit
        /// nor collected.
        /// </summary>
        private bool HandleBoardPosition(int x, int y, List<int> affectedIndices)
        {
            var shouldExit = false;
            
            var index = board.GetIndex(x, y);
            if (itemHelper.IsBlockingShootingAndExplosion(index))
            {
                shouldExit = true;
            }
            else
            {
                affectedIndices.Add(index);
                hitCollateral.Dispatch(index, false);
            }

            return shouldExit;
        }

        /// <summary>
        /// The effect entity is placed at the column's cell in the activated row and given one
        /// Activated event aimed north that ends itself after running.
        /// </summary>
        private void AddColumnBursterEffect(int x, int y)
        {
            var index = board.GetIndex(x, y);
            var effect = repo.CreateEntity();
            itemFactory.InitColumnBursterEffect(effect, index);
            
            var itemEvents = effect.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var activated = new ItemEvents.Event {id = ItemEventId.Activated};
            activated.options["directions"] = new int[] { BoardNeighbors.NORTH };
            activated.options["terminateAfterRunning"] = true;
            activated.delay = 0f;
            itemEvents.events.Add(activated);
        }
        
        /// <summary>
        /// Needs no SwapBlocking item in the stack and at least one colored item that is not
        /// Climbing.
        /// </summary>
        private bool CanPutBurster(int index)
        {
            var items = board.GetItemsAt(index);
            var swapBlocking = false;
            var hasItem = false;
            foreach (var item in items)
            {
                swapBlocking |= item.HasComponent(CId.SwapBlocking);
                hasItem |= item.HasComponent(CId.ItemColor) && !item.HasComponent(CId.Climbing);
            }

            return !(swapBlocking) && hasItem;
        }
    }
}
