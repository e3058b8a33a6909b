/*
 * Sends a snake on a random walk across the board, starting from the activated cell if its item
 * can be eaten. Each step picks a random neighbour that is edible, not stopping destruction, not
 * protected by its cover and not already eaten. The walk ends after settings.snakeMaxSteps steps
 * or when no neighbour qualifies. Every visited cell is eaten at the step's time and gets a green
 * tint on both item and cover. The collected path is handed to a newly created snake entity that
 * animates the walk. The fields hold one walk's state and are reset at the start of each Execute.
 */
using UnityEngine;
using Entitas;
using System.Collections.Generic;
using Alsanor.Unity.Attributes;
using Alsanor.Utils;
using System;
using strange.extensions.injector.api;
using strange.examples.signals;

namespace Alsanor.Futurama
{
    public class ActivateSnakeCompanion : ActivateCompanion
    {
        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public InitItemSignal initItem { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public HitItemSignal hitItem { get; set; }

        [Inject]
        public HitAllLayersSignal hitAllLayers { get; set; }

        /// <summary>
        /// Per-walk state: the current cell, the screen positions visited and the cells already
        /// eaten. Execute clears them before each walk.
        /// </summary>
        int _index = 0;
        readonly Color BOARD_ITEM_EFFECT_COLOR = new Color(0, 1, 0, 0.9f);
        List<MoveStep> _path = new List<MoveStep>();
        List<int> _eatenIndicies = new List<int>();
        public override void Execute()
        {
            Entity item = board.GetItemAt(LayerId.Items, activatedIndex);
            if (!item.HasComponent(CId.EatableBySnake))
            {
                return;
            }

            _index = activatedIndex;
            _path.Clear();
            _eatenIndicies.Clear();
            int moves = settings.snakeMaxSteps;

            float targetTime = 0;
            // The start cell is eaten at time 0. Later cells are eaten at (step + 1) *
            // snakeStepDelay.
            EatItem(_index, targetTime);
            _eatenIndicies.Add(_index);
            _path.Add(new MoveStep
            {
                targetPosition = board.GetScreenPos(_index),
                targetTime = 0
            });
            // With one path entry the tint base is one step delay, and AddItemEvent adds one more.
            // Example: with a step delay of 0.2 the start cell tints at 0.4 s.
            AddItemEvent(board.GetItemAt(LayerId.Items, _index), _path.Count * settings.view.snakeStepDelay);
            AddItemEvent(board.GetItemAt(LayerId.Covers, _index), _path.Count * settings.view.snakeStepDelay);
            for (int i = 0; i < moves; i++)
            {
                List<int> possibleIndices = new List<int>(board.GetNeighborIndices(_index));
                // Walks backwards so that RemoveAt does not shift the indices still to be checked.
                for (int j = possibleIndices.Count - 1; j >= 0; j--)
                {
                    int ind = possibleIndices[j];
                    Entity testItem = board.GetItemAt(LayerId.Items, ind);
                    Entity field = board.GetItemAt(LayerId.Fields, ind);
                    Entity cover = board.GetItemAt(LayerId.Covers, ind);
                    // A neighbour is dropped when neither its item nor its field is edible, when
                    // its item stops destruction or its cover prevents eating, or when it was
                    // already eaten. The last rule stops the snake from revisiting cells.
                    if (
                        (!testItem.HasComponent(CId.EatableBySnake) && !field.HasComponent(CId.EatableBySnake))
                        || (testItem.HasComponent(CId.DestroyStopping) || cover.HasComponent(CId.PreventEatenBySnake))
                        || _eatenIndicies.Contains(ind))
                    {
                        possibleIndices.RemoveAt(j);
                    }
                }

                if (possibleIndices.Count == 0)
                {
                    break;
                }

                // The choice comes from SeededRandom, so the walk follows that generator's
                // sequence.
                int next = SeededRandom.NextInt(possibleIndices.Count);
                int nextIndex = possibleIndices[next];
                Vector2 targetPosition = board.GetScreenPos(nextIndex);
                // Example: with a step delay of 0.2, the first step (i = 0) is eaten at 0.2 s.
                targetTime = (i + 1) * settings.view.snakeStepDelay;
                _path.Add(new MoveStep
                {
                    targetPosition = targetPosition
                });
                // _path.Count now includes the new step, so step i tints at (i + 3) step delays.
                // Example: with a delay of 0.2, the first step tints at 0.6 s.
                AddItemEvent(board.GetItemAt(LayerId.Items, nextIndex), _path.Count * settings.view.snakeStepDelay);
                AddItemEvent(board.GetItemAt(LayerId.Covers, nextIndex), _path.Count * settings.view.snakeStepDelay);
                _index = nextIndex;
                EatItem(_index, targetTime);
                _eatenIndicies.Add(_index);
            }
            // Spawned at the start cell with the full path, including a walk that ended early.
            CreateSnakeItem(activatedIndex, _path, _path.Count * settings.view.snakeStepDelay);
            ActivatedCompanion();

            EnterRenderCompanionActivation();
        }

        private void AddItemEvent(Entity item, float delay)
        {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.TintBoardItem
            };
            itemEvent.options["color"] = BOARD_ITEM_EFFECT_COLOR;
            itemEvent.options["duration"] = settings.view.snakeStepDelay;
            itemEvent.options["resetTime"] = 5f;
            itemEvent.options["type"] = TintBoardItem.TiniBoardType.Negativ;
            // The tint fires one step delay after the given delay and resets after 5 s.
            itemEvent.delay = delay + settings.view.snakeStepDelay;
            itemEvents.events.Add(itemEvent);
        }

        void CreateSnakeItem(int index, List<MoveStep> path, float targetTime)
        {
            Entity snakeItem = entityCache.CreateEntity();
            initItem.Dispatch(snakeItem, "n", index, new InitItemOptionsVO { initFromLevelData = false });

            snakeItem.AddComponent(CId.Recycle);
            ItemEvents itemEvents = snakeItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event
            {
                id = ItemEventId.Activated
            };
            // The snake entity receives the _path list object itself, the same list that Execute
            // clears at the start of each walk.
            itemEvent.options["path"] = path;
            itemEvent.options["duration"] = settings.view.snakeStepDelay;
            itemEvents.events.Add(itemEvent);
        }

        void EatItem(int boardIndex, float targetTime)
        {
            Entity item = board.GetItemAt(LayerId.Items, boardIndex);
            IList<Entity> items = board.GetItemsAt(boardIndex);
            foreach (Entity it in items)
            {
                // Sets the base delay on every entity in the cell before either branch, so later
                // reads of ItemEventsBaseDelay on them see targetTime.
                Delay delay = it.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                delay.delay = targetTime;
            }
            // Items with CollateralDelay are triggered instead of hit, and AutoMerging is
            // prevented on them. Every other cell is hit on all layers.
            if (item.HasComponent(CId.CollateralDelay))
            {
                ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event ev = new ItemEvents.Event
                {
                    id = ItemEventId.Triggered
                };
                ev.AddBaseDelay(item);
                itemEvents.events.Add(ev);
                item.EnsureComponent(CId.Triggered);
                item.PreventComponent(CId.AutoMerging);
            }
            else
            {
                hitAllLayers.Dispatch(boardIndex, true);
            }
        }
    }
}
