/*
 * When the Items layer holds no Droppable item, this replaces the item south of a random
 * DroppableSpawning field with a Drop type that the objectives still need.
 * FindDroppableTypeToSpawn chooses the type. Execute chooses the place. SpawnDroppable removes the
 * old item and any hitpoint cover, then initializes the new item, keeping itemCounter in step.
 * didSpawn tells the caller whether anything was placed, and at most one item is placed per call.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Utils;
using System.Linq;

namespace Alsanor.Futurama
{
    public class EnsureMinDroppableCount : Command
    {
        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ReturnValue<bool> didSpawn { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public InitItemSignal initItem { get; set; }

        [Inject]
        public IItemCounter itemCounter { get; set; }

        public override void Execute()
        {
            // Reset first, so every path that places nothing reports false.
            didSpawn.value = false;

            var typeToSpawn = FindDroppableTypeToSpawn();
            if (typeToSpawn != ItemTypeId.None)
            {
                var item = board.FindFirstItemWithComponent(LayerId.Items, CId.Droppable);
                if (item == null)
                {
                    List<int> spawningIndices = board.FindItemIndicesWithComponent(LayerId.Fields, CId.DroppableSpawning);
                    spawningIndices.Shuffle();
                    foreach (var index in spawningIndices)
                    {
                        // The droppable goes into the cell below the spawning field. Only Normal
                        // or Dirt items there are replaced, and the first such cell in shuffled
                        // order wins.
                        var spawningFieldIndex = board.GetNeighborIndex(index, BoardNeighbors.SOUTH);
                        Entity spawningItem = board.GetItemAt(LayerId.Items, spawningFieldIndex);
                        var itemType = spawningItem.GetComponent<ItemType>(CId.ItemType);
                        if (itemType.id == ItemTypeId.Normal || itemType.id == ItemTypeId.Dirt)
                        {
                            SpawnDroppable(spawningItem, spawningFieldIndex, typeToSpawn);
                            didSpawn.value = true;
                            break;
                        }
                    }
                }
            }
        }

        private void SpawnDroppable(Entity item, int index, ItemTypeId type)
        {
            // spawnItem is false, so the removal does not refill the cell before the droppable is
            // placed. The counter is updated with the removed item's type name.
            removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options() { removeView = true, spawnItem = false });
            itemCounter.RemoveItem(item.GetComponent<ItemType>(CId.ItemType).id.ToString());

            // A cover is removed only when it has Hitpoints. Other covers stay over the new
            // droppable.
            var cover = board.GetItemAt(LayerId.Covers, index);
            if (cover.HasComponent(CId.Hitpoints))
            {
                removeAndScoreItem.Dispatch(cover, new RemoveAndScoreItem.Options() { removeView = true, spawnItem = false });
                itemCounter.RemoveItem(cover.GetComponent<ItemType>(CId.ItemType).id.ToString());
            }

            // The item at index is fetched again after the removal rather than reusing the removed
            // entity.
            Entity itemAt = board.GetItemAt(LayerId.Items, index);
            itemFactory.InitDroppingItem(itemAt, index, type);
            itemCounter.AddItem(type.ToString());
        }

        /// <summary>
        /// Two passes over the shuffled Drop types. If any type has a positive minimum spawn amount
        /// in the level, only those types are eligible; otherwise all three are.
        /// </summary>
        private ItemTypeId FindDroppableTypeToSpawn()
        {
            var foundType = ItemTypeId.None;
            var types = new List<ItemTypeId> { ItemTypeId.Drop1, ItemTypeId.Drop2, ItemTypeId.Drop3 };
            types.Shuffle();
            var ignoreWinningCount = true;
            foreach (var type in types)
            {
                var minSpawnAmount = 0;
                level.itemMinSpawnAmount.TryGetValue(type.ToString(), out minSpawnAmount);
                if (minSpawnAmount > 0)
                {
                    ignoreWinningCount = false;
                    break;
                }
            }
            // For example, if only Drop2 has a minimum above zero and 3 of its 3 required are
            // collected, the result is None even while Drop1 is still needed.
            foreach (var type in types)
            {
                var minSpawnAmount = 0;
                level.itemMinSpawnAmount.TryGetValue(type.ToString(), out minSpawnAmount);
                if (minSpawnAmount > 0 || ignoreWinningCount)
                {
                    var winningCount = 0;
                    // A type with no winning condition in the objectives is never chosen. A
                    // missing min-spawn entry reads as 0 through TryGetValue.
                    if (objectives.typeWinningConditions.TryGetValue(type, out winningCount))
                        if (roundStats.GetAmountCollected(type) < winningCount)
                        {
                            foundType = type;
                            break;
                        }
                }
            }
            return foundType;
        }
    }
}
