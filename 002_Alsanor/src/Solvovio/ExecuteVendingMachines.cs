/*
 * Runs every activated vending machine once. Each machine picks random board cells that pass a set
 * of targeting rules, replaces the item or cover there with what it dispenses, and queues an
 * Activated event for the view. Every machine first gets ToCharge, but only machines that carry
 * Activated go on to spawn. All machines share one shuffled list of board indices, and each chosen
 * cell is taken out of it, so a later machine in the same run cannot pick that cell again. After
 * spawning, a machine's charges drop to zero and its Activated component is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class ExecuteVendingMachines : Command
    {
        /// <summary>
        /// Output flag. It is set to true only when at least one activated machine was processed.
        /// When no machine is activated it is left untouched.
        /// </summary>
        [Inject]
        public ReturnValue<bool> vendingMachinesExecuted { get; set; }

        [Inject]
        public IVendingMachine vendingMachine { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

        [Inject]
        public InitItemSignal initItem { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }
        
        [Inject]
        public GetObjectiveProgressSignal getObjectiveProgress { get; set; }

        [Inject]
        public ObjectiveProgressUpdatedSignal objectiveProgressUpdated { get; set; }

        [Inject]
        public HitItemSignal hitItem { get; set; }

        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }

        [Inject]
        public AnimateDissolveItemSignal animateDissolveItem { get; set; }

        private SpriteTool spriteTool = new SpriteTool();

        /// <summary>
        /// Every machine, activated or not, gets ToCharge ensured before the activated ones are
        /// filtered out.
        /// </summary>
        public override void Execute()
        {
            for(int i = 0; i < vendingMachine.vendingMachines.Count; i++)
            {
                vendingMachine.vendingMachines[i].EnsureComponent(CId.ToCharge);
            }

            // ToList takes a snapshot, so removing Activated inside Process does not change the
            // list being looped over.
            List<Entity> machines = vendingMachine.vendingMachines.Where(x => x.HasComponent(CId.Activated)).ToList();
            // Returning here skips the sound and leaves vendingMachinesExecuted unset.
            if(machines.Count == 0)
            {
                return;
            }

            // Each call to GetTargets asks for only as many cells as one machine can spawn, which
            // is vendingMachineCharges.
            int numSpawnTargets = settings.vendingMachineCharges;
            // The shuffled copy gives each run a random cell order. It is passed to every
            // GetTargets call, which removes the cells it claims.
            IList<int> indices = board.allIndices.ToList().Shuffle();
            for(int i = machines.Count, j = 0; j < i; j++)
            {
                Entity machineItem = machines[j];
                VendingMachineComponent machine = machineItem.GetComponent<VendingMachineComponent>(CId.VendingMachine);

                List<int> targets = GetTargets(indices, machine, numSpawnTargets);
                Process(machineItem, machine, targets);

                // Process must run first. It ensures the machine's ItemEventsBaseDelay component,
                // which the GetComponent call below reads to time the activation sound.
                PlaySound playMachine = machineItem.EnsureComponent<PlaySound>(CId.PlaySound);
                playMachine.audioId = AudioId.VendingMaschineActivated;
                playMachine.delay = machineItem.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
            }

            vendingMachinesExecuted.value = true;
        }

        /// <summary>
        /// Walks the shared indices in their shuffled order and keeps each cell that passes the
        /// general rules and the rule for the machine's kind of spawn. A kept cell is removed from
        /// the shared list. The walk stops once numTargets cells are found. If the board has too
        /// few legal cells, the list comes back shorter, or empty.
        /// </summary>
        private List<int> GetTargets(IList<int> indices, VendingMachineComponent machine, int numTargets)
        {
            List<int> targets = new List<int>(numTargets);
            for(int i = 0; i < indices.Count; i++)
            {
                var targetIndex = indices[i];
                Entity targetItem = board.GetItemAt(LayerId.Items, targetIndex);
                Entity targetCover = board.GetItemAt(LayerId.Covers, targetIndex);
                if(IsLegalVendingMachineTarget(targetIndex, targetItem, targetCover, machine))
                {
                    // Cover machines (Caged or Marmalade) need an item with ItemColor or Viral
                    // under the cover. Item machines need a Swappable item.
                    if((IsSpawningCover(machine) && IsLegalTargetForCoverSpawning(targetItem)) || (!IsSpawningCover(machine) && IsLegalTargetForItemSpawning(targetItem)))
                    {
                        targets.Add(targetIndex);
                        indices.RemoveAt(i);
                    }
                }

                if(targets.Count == numTargets)
                {
                    break;
                }
            }
            return targets;
        }

        /// <summary>
        /// Rejects a cell for any of these reasons: its item prevents targeting, is about to be
        /// removed, or is waiting for a delayed view. Its cover blocks swaps. It sits directly
        /// below a spawner field. It holds a droppable and the machine does not make marmalade. It
        /// already holds what the machine would spawn.
        /// </summary>
        private bool IsLegalVendingMachineTarget(int index, Entity item, Entity cover, VendingMachineComponent machine)
        {
            return !item.HasAnyComponent(new []{CId.PreventVendingMachineTargeting, CId.ToBeRemoved, CId.DelayedAddItemView})
                && !cover.HasComponent(CId.SwapBlocking)
                && !IsIndexBelowSpawner(index)
                && !IsSpawningOnDroppable(item, machine)
                && !IsSameAsSpawningItem(item, cover, machine);
        }

        private bool IsIndexBelowSpawner(int index)
        {
            // -1 means there is no cell to the north, as on the top row, so the cell cannot be
            // below a spawner.
            int indexNorth = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
            if(indexNorth == -1)
            {
                return false;
            }

            Entity fieldItemNorth = board.GetItemAt(LayerId.Fields, indexNorth);
            return fieldItemNorth.HasComponent(CId.Spawning);
        }

        private bool IsLegalTargetForItemSpawning(Entity item)
        {
            return item.HasAnyComponent(new []{CId.Swappable});
        }

        private bool IsLegalTargetForCoverSpawning(Entity item)
        {
            return item.HasAnyComponent(new []{CId.ItemColor, CId.Viral});
        }

        private bool IsSpawningCover(VendingMachineComponent machine)
        {
            return machine.contentType == ItemTypeId.Caged || machine.contentType == ItemTypeId.Marmalade;
        }

        /// <summary>
        /// For cover machines, compares the cover's type. For item machines, the types must match
        /// and then the colours decide. Example: a machine dispensing red X finds a blue X, so this
        /// returns false and the cell stays legal. A red X returns true and is rejected. An X
        /// without ItemColor also returns true.
        /// </summary>
        private bool IsSameAsSpawningItem(Entity item, Entity cover, VendingMachineComponent machine)
        {
            if(machine.contentType == ItemTypeId.Caged || machine.contentType == ItemTypeId.Marmalade)
            {
                return cover.GetComponent<ItemType>(CId.ItemType).id == machine.contentType;
            }
            else
            {
                if(item.GetComponent<ItemType>(CId.ItemType).id != machine.contentType)
                    return false;
                return !item.HasComponent(CId.ItemColor) || machine.colorId == item.GetComponent<ItemColor>(CId.ItemColor).id;
            }
        }

        /// <summary>
        /// Marmalade is the only content that may land on a droppable item.
        /// </summary>
        private static bool IsSpawningOnDroppable(Entity item, VendingMachineComponent machine)
        {
            return item.HasComponent(CId.Droppable) && machine.contentType != ItemTypeId.Marmalade;
        }

        /// <summary>
        /// Spawns on each target and records the view data, then resets the machine and queues its
        /// event. The spawn delay is the machine's base delay plus 2. For example, a base of 0.5
        /// gives 2.5 for every spawn and spawn sound. numSpawns cannot exceed targets.Count, and
        /// GetTargets already caps targets at the charge count.
        /// </summary>
        private void Process(Entity machineItem, VendingMachineComponent machine, List<int> targets)
        {
            float itemEventDelay = machineItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay).delay + 1f + 1f;
            int numSpawns = Mathf.Min(settings.vendingMachineCharges, targets.Count);
            int spawnerIndex = machineItem.GetComponent<BoardPosition>(CId.BoardPosition).index;

            // These are parallel lists: entry i of each describes the i-th spawn, in pop order.
            List<Vector2> coordinates = new List<Vector2>();
            List<string> sprites = new List<string>();
            List<int> rotationDirections = new List<int>();
            for(int i = 0; i < numSpawns; i++)
            {
                // Pops from the end of the list, so the targets are used last found first.
                int targetIndex = targets.Pop();
                Entity spawn;
                // configType "#" and "m" select caged and marmalade covers. Any other string is
                // handed to initItem as the item type.
                if(machine.configType == "#")
                {
                    spawn = SpawnNewCover(targetIndex, ItemTypeId.Caged, machine.hitpoints, itemEventDelay);
                }
                else if(machine.configType == "m")
                {
                    spawn = SpawnNewCover(targetIndex, ItemTypeId.Marmalade, machine.hitpoints, itemEventDelay);
                }
                else
                {
                    spawn = SpawnNewItem(targetIndex, machine.configType, machine.colorId, machine.hitpoints, itemEventDelay);
                }

                // Converts the grid cell to screen space. GetScreenY takes both the grid row and
                // the grid column.
                coordinates.Add(new Vector2(board.GetScreenX(board.GetGridX(targetIndex)), board.GetScreenY(board.GetGridY(targetIndex), board.GetGridX(targetIndex))));
                sprites.Add(GetSpriteId(spawn));
                // Non-rotating spawns record a direction of 0, so the list stays aligned with the
                // other two.
                int direction = spawn.HasComponent(CId.Rotating) ? spawn.GetComponent<Rotating>(CId.Rotating).direction : 0;
                rotationDirections.Add(direction);
                Log.DebugFormat("spriteId {0}", sprites[i]);

                PlaySound playMachine = spawn.EnsureComponent<PlaySound>(CId.PlaySound);
                playMachine.audioId = AudioId.VendingMaschineSpawn;
                playMachine.delay = itemEventDelay;
            }

            machine.charges = 0;

            ItemEvents events = machineItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event()
            {
                id = ItemEventId.Activated,
            };

            itemEvent.AddBaseDelay(machineItem);
            events.events.Add(itemEvent);
            // The view reads these three option keys: screen positions, sprite ids and rotation
            // directions.
            itemEvent.options.Add("coordinates", coordinates);
            itemEvent.options.Add("type", sprites);
            itemEvent.options.Add("rotationDirection", rotationDirections);
            // Removing Activated keeps the machine from firing again until it is activated anew.
            machineItem.RemoveComponent(CId.Activated);
        }

        /// <summary>
        /// Clears the old item in one of two ways. Items that both activate once on hit and
        /// dissolve after activation are hit. Any other item is removed and scored with its view
        /// kept, its lost hitpoints are registered (its Hitpoints amount, or 1 without it), and a
        /// dissolve animation is dispatched on it. A fresh entity is then initialised, placed in
        /// the same cell and counted toward objectives.
        /// </summary>
        private Entity SpawnNewItem(int targetIndex, string configItemType, ColorId colorId, int hitpoints, float delay)
        {
            Entity targetItem = board.GetItemAt(LayerId.Items, targetIndex);
            // Gives the outgoing item the same base delay as the spawn, so its events line up with
            // the new item.
            targetItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay).delay = delay;

            if(targetItem.HasComponents(new[]{CId.ActivateOnceOnHit, CId.DissolveAfterActivation}))
            {
                bool applySpecialscore = false;
                hitItem.Dispatch(targetItem, applySpecialscore);
            }
            else
            {
                removeAndScoreItem.Dispatch(targetItem, new RemoveAndScoreItem.Options() { removeView = false, spawnItem = false });
                int hitpointsLost = targetItem.HasComponent(CId.Hitpoints) ? targetItem.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
                targetItem.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost).amount = hitpointsLost;
                animateDissolveItem.Dispatch(targetItem);
            }

            Entity item = entityCache.CreateEntity();
            // ColorId.Random is resolved here, so the new item always starts with a concrete
            // colour.
            ColorId color = (colorId == ColorId.Random) ? round.GetRandomColor(false) : colorId;
            initItem.Dispatch(
                item,
                configItemType,
                targetIndex,
                new InitItemOptionsVO { hitpoints = hitpoints, initFromLevelData = false, colorId = color }
            );

            AddDelay(item, delay);
            // The new entity takes the cell's Items slot after the old item was dispatched for
            // removal.
            board.SetItemAt(LayerId.Items, item, targetIndex);

            UpdateObjectives(item);

            return item;
        }

        /// <summary>
        /// Removes the old cover with its view and builds a new caged or marmalade cover in its
        /// place. The switch handles only those two types, which are the only ones Process passes
        /// in.
        /// </summary>
        private Entity SpawnNewCover(int targetIndex, ItemTypeId type, int hitpoints, float delay)
        {
            Entity targetCover = board.GetItemAt(LayerId.Covers, targetIndex);
            targetCover.EnsureComponent<Delay>(CId.ItemEventsBaseDelay).delay = delay;

            removeAndScoreItem.Dispatch(targetCover, new RemoveAndScoreItem.Options { removeView = true, spawnItem = false });

            Entity cover = entityCache.CreateEntity();
            switch(type)
            {
                case ItemTypeId.Caged:
                    itemFactory.InitCagedCover(cover, targetIndex, false, hitpoints, string.Empty);
                    break;
                case ItemTypeId.Marmalade:
                    itemFactory.InitMarmaladeCover(cover, targetIndex, false, hitpoints, string.Empty);
                    break;
            }
            AddDelay(cover, delay);
            board.SetItemAt(LayerId.Covers, cover, targetIndex);

            UpdateObjectives(cover);

            return cover;
        }

        /// <summary>
        /// Only auto-fill objective types count. The spawned entity's hitpoints (1 without
        /// Hitpoints) are added to that type's winning condition. Example: a condition of 10 and a
        /// spawned cover with 2 hitpoints make 12. Progress is then fetched and broadcast so
        /// listeners see the new totals.
        /// </summary>
        private void UpdateObjectives(Entity item)
        {
            if(item.HasComponent(CId.ItemType) && objectives.IsAutoFillObjective(item.GetComponent<ItemType>(CId.ItemType).id))
            {
                int hp = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
                objectives.typeWinningConditions[item.GetComponent<ItemType>(CId.ItemType).id] += hp;

                ReturnValue<List<ObjectiveProgress>> objectiveProgress = new ReturnValue<List<ObjectiveProgress>>();
                getObjectiveProgress.Dispatch(objectiveProgress);
                objectiveProgressUpdated.Dispatch(objectiveProgress.value);
            }
        }

        /// <summary>
        /// Builds the sprite id from type, colour and hitpoints. The colour is ColorId.None when
        /// the entity has no ItemColor, and hitpoints are 1 when it has no Hitpoints.
        /// </summary>
        private string GetSpriteId(Entity item)
        {
            ItemTypeId contentType = item.GetComponent<ItemType>(CId.ItemType).id;
            ColorId color = item.HasComponent(CId.ItemColor) ? item.GetComponent<ItemColor>(CId.ItemColor).id : ColorId.None;
            int hitpoints = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
            return spriteTool.GetSpriteId(contentType, color, hitpoints);
        }

        /// <summary>
        /// For a positive delay, the immediate AddItemView is swapped for DelayedAddItemView so the
        /// spawn appears later. A delay of 0 or less leaves view creation as it was.
        /// </summary>
        private static void AddDelay(Entity item, float delay)
        {
            if(delay > 0)
            {
                item.RemoveComponent(CId.AddItemView);
                item.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView).delay = delay;
            }
        }
    }
}
