/*
 * Dissolves a band of three rows around the activated cell, but only when that cell holds a
 * colored item and nothing swap-blocking. The activated row goes in full, and each neighbouring
 * row goes either in full or in alternate columns, depending on whether the activated column is
 * even or odd. DissolveRow walks one row. For each chosen column it queues a tint through AddTint,
 * records the cell and dispatches a collateral hit. Execute then tags the activated gem with a
 * row-burst event and passes the collected cells to the animation helper before finishing the
 * companion activation.
 */
using Entitas;
using strange.extensions.injector.api;
using strange.examples.signals;
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Futurama
{

    /// <summary>
    /// Companion ability that dissolves the activated row and one row beside it in full (the row
    /// above for odd x, the row below for even x) and alternating columns of the other, then hands
    /// the affected cells to a delayed animation.
    /// </summary>
    public class ActivateRowBursterCompanion : ActivateCompanion
    {

        /// <summary>
        /// Timing for the per-cell tint. A cell's tint event fires after BASE_DELAY plus ITEM_DELAY
        /// for each column between it and the activated column, and it fades over FADE_TIME.
        /// </summary>
        const float BOARD_ITEM_EFFECT_FADE_TIME = 0.5f;
        const float BOARD_ITEM_EFFECT_BASE_DELAY = 0.4f;
        const float BOARD_ITEM_EFFECT_ITEM_DELAY = 0.15f;
        const float ROW_BURSTER_EFFECT_DURATION = 1.0f;
        const float DISSOLVE_EFFECT_DURATION = 0.4f;
        readonly Color BOARD_ITEM_EFFECT_COLOR = new Color(1, 1, 1, 1);

        [Inject]
        public HitCollateralSignal hitCollateral { get; set;}

        [Inject]
        public IAnimationHelper animationHelper { get; set;}

        [Inject]
        public ISettings settings { get; set;}

        [Inject]
        public ISettings setting { get; set;}
    

        public override void Execute()
        {
            // If the gate fails, Execute does nothing: no cells are hit and the companion is not
            // marked as activated.
            if (CanPutBurster(activatedIndex))
            {
                Entity gem = board.GetItemAt(LayerId.Items, activatedIndex);

                int x = board.GetGridX(activatedIndex);
                int y = board.GetGridY(activatedIndex);

                // Filled in call order: row y, then y - 1, then y + 1, each from left to right.
                // The activated cell is always in the list because row y is dissolved in full.
                List<int> affectedIndices = new List<int>();

                // Row above gets odd columns only when x is odd; row below gets even columns only
                // when x is even. Example: x = 3 dissolves rows y - 1 and y in full and the odd
                // columns of y + 1.
                DissolveRow(x, y, affectedIndices, dissolveEven: true);
                // dissolveEven keeps its default of true here, so this row always gets its even
                // columns. Example: x = 4 gives dissolveOdd false, so only columns 0, 2, 4 and so
                // on of row y - 1 are dissolved.
                DissolveRow(x, y - 1, affectedIndices, dissolveOdd: x % 2 == 1);

                bool dissolveEven = x % 2 == 0;
                // dissolveOdd keeps its default of true, so this row always gets its odd columns
                // and gains the even ones only when x is even.
                DissolveRow(x, y + 1, affectedIndices, dissolveEven: dissolveEven);
                ItemEvents itemEventsComponent =
                        gem.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event itemEvent = new ItemEvents.Event
                {
                    id = ItemEventId.RowBurst
                };
                itemEventsComponent.events.Add(itemEvent);

                // Called only after all three DissolveRow calls, so the helper receives the
                // complete list of affected cells.
                animationHelper.AddDelayedAnimation(activatedIndex,
                                                    affectedIndices,
                                                    settings.view.bulletAnimationDelay,
                                                    0.35f);

                ActivatedCompanion();

                EnterRenderCompanionActivation();
            }
        }

        void DissolveRow(int x, int y, List<int> affectedIndices,
                         bool dissolveOdd = true, bool dissolveEven = true)
        {
            // A row outside the board adds nothing. On the top or bottom edge, only two rows are
            // dissolved.
            if (x < 0 || x >= board.width ||
                y < 0 || y >= board.height)
            {
                return;
            }
            for (int xIndex = 0; xIndex < board.width; ++xIndex)
            {
                bool isEven = xIndex % 2 == 0;
                // The && operators bind tighter than ||. With both flags true every column
                // qualifies, and with both false none does.
                if (dissolveEven && isEven == true || dissolveOdd && isEven == false)
                {
                    int i = board.GetIndex(xIndex, y);
                    // The tint ripples outward from the activated column. Example: x = 3 and
                    // xIndex = 0 give 3 * 0.15 = 0.45 s of extra delay.
                    float delay = Mathf.Abs(x - xIndex) * BOARD_ITEM_EFFECT_ITEM_DELAY;

                    AddTint(i, delay);

                    affectedIndices.Add(i);

                    // Every selected cell is hit, including the activated cell when row y is
                    // processed.
                    hitCollateral.Dispatch(i, false);
                }
            }
        }

        void AddTint(int index, float delay)
        {
            Entity gem = board.GetItemAt(LayerId.Items, index);

            // Overwrites any existing base delay on the item with 0.4 + 1.0 = 1.4 s, the same
            // value used as resetTime below.
            Delay delayComponent = gem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
            delayComponent.delay = BOARD_ITEM_EFFECT_BASE_DELAY + 1.0f + 0.0f;

            ItemEvents itemEventsComponent = gem.EnsureComponent<ItemEvents>(CId.ItemEvents);

            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.TintBoardItem
            };
            itemEvent.options["color"] = BOARD_ITEM_EFFECT_COLOR;
            itemEvent.options["duration"] = BOARD_ITEM_EFFECT_FADE_TIME;
            itemEvent.options["resetTime"] = BOARD_ITEM_EFFECT_BASE_DELAY + 1.0f;
            itemEvent.options["type"] = TintBoardItem.TiniBoardType.Additive;
            // Example: a cell two columns away gets 0.4 + 0.3 = 0.7 s.
            itemEvent.delay = BOARD_ITEM_EFFECT_BASE_DELAY + delay;

            itemEventsComponent.events.Add(itemEvent);
        }
        bool CanPutBurster(int index)
        {
            // The cell qualifies when at least one entity there carries ItemColor and none carries
            // SwapBlocking. An empty list gives false.
            IList<Entity> items = board.GetItemsAt(index);
            bool blocking = false;
            bool blockingItems = false;
            foreach (Entity item in items)
            {
                blocking |= item.HasComponent(CId.SwapBlocking);
                blockingItems |= item.HasComponent(CId.ItemColor);
            }
            return !blocking && blockingItems;
        }

    }

}
