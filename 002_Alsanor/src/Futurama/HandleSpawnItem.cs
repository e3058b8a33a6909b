/*
 * Fills a board cell with a new entity when a spawner asks for one. Execute picks a weighted
 * SpawningItem through GetSpawningItem. That pick is filtered by finished objectives, by whether a
 * climber may appear, and by per-type caps, and it falls back to a "*" entry with 1 hitpoint.
 * Cover codes ("#", "~", "m") go through SpawnCover, which places a gem plus a cover. Any other
 * code is created and initialised through initItem at the same index. Both paths apply the
 * spawner's base delay through AddDelay, and UpdateObjectives then raises auto-fill objective
 * targets and broadcasts the new progress.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class HandleSpawnItem : Command
	{
		/// <summary>
		/// Board index of the cell being filled; every created entity, board write and neighbour
		/// lookup below uses it.
		/// </summary>
		[Inject]
		public int index { get; set; }
		/// <summary>
		/// Spawner entity: supplies the SpawnItem component, the optional base delay and, for
		/// covers, the gem colour.
		/// </summary>
		[Inject]
		public Entity item { get; set; }
		[Inject]
		public IEntityCache repo { get; set; }
		[Inject]
		public InitItemSignal initItem { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public IItemFactory itemFactory { get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public IRoundStats roundStats { get; set; }
		[Inject]
		public IItemCounter itemCounter { get; set; }
		[Inject]
		public IObjectives objectives { get; set; }
		[Inject]
		public GetObjectiveProgressSignal getObjectiveProgress { get; set; }
		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdated { get; set; }
		[Inject]
		public IColors colors { get; set; }
		[Inject]
		public IChests chests { get; set; }
		
		public override void Execute()
		{
			SpawningItem toSpawn = null;
			SpawnItem spawnItem = item.GetComponent<SpawnItem>(CId.SpawnItem);
			// A non-null customSpawningSet on the spawner replaces the level-wide set entirely;
			// the two are never merged.
			List<SpawningItem> spawningSet = spawnItem.customSpawningSet == null ? level.spawningSet : spawnItem.customSpawningSet;
			if (spawningSet.Count > 0) {
				toSpawn = GetSpawningItem(spawningSet, CanSpawnClimber());
			}
			// Reached when the chosen set is empty, giving the same "*" default with 1 hitpoint
			// that GetSpawningItem uses.
			if (toSpawn == null) {
				toSpawn = new SpawningItem {
					configItemType = "*",
					hitpoints = 1
				};
			}
			float delay = 0f;
			int hitpoints = toSpawn.hitpoints;
			// Without ItemEventsBaseDelay the delay stays 0, and AddDelay then leaves the created
			// entities' view components untouched.
			if (item.HasComponent(CId.ItemEventsBaseDelay)) {
				Delay baseDelay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay);
				delay = baseDelay.delay;
			}
			Entity spawned;
			// "#" and "~" both produce a caged cover, "~" additionally passing its code as the
			// cover option; "m" produces a marmalade cover.
			if (toSpawn.configItemType == "#") {
				spawned = SpawnCover(ItemTypeId.Caged, delay, hitpoints);
			} else if (toSpawn.configItemType == "~") {
				spawned = SpawnCover(ItemTypeId.Caged, delay, hitpoints, "~");
			} else if (toSpawn.configItemType == "m") {
				spawned = SpawnCover(ItemTypeId.Marmalade, delay, hitpoints);
			} else {
				// ColorId.Random in the spawning entry means the colour is drawn here, so initItem
				// always receives a concrete colour.
				ColorId color = toSpawn.color != ColorId.Random ? toSpawn.color : GetRandomColor(toSpawn.configItemType);
				spawned = repo.CreateEntity();
				initItem.Dispatch(spawned, toSpawn.configItemType, index, new InitItemOptionsVO {
					hitpoints = hitpoints,
					initFromLevelData = false,
					colorId = color
				});
				AddDelay(spawned, delay);
				board.SetItemAt(LayerId.Items, spawned, index);
			}
			// Runs for both paths; on the cover path the cover entity is passed, so its ItemType
			// decides the objective update.
			UpdateObjectives(spawned);
		}
		
		/// <summary>
		/// Returns false when the stack directly north of index reports ClimberLoseCondition;
		/// GetSpawningItem then drops "c" entries.
		/// </summary>
		private bool CanSpawnClimber()
		{
			int northIndex = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
			IList<Entity> northLayers = board.GetItemsAt(northIndex);
			return !northLayers.HasComponent(CId.ClimberLoseCondition);
		}
		
		/// <summary>
		/// For "k" the colour is drawn only from chest colours that still need keys: a chest colour
		/// with 3 hitpoints and 1 counted key qualifies, one with 2 and 2 does not. Other types use
		/// the round's colour draw.
		/// </summary>
		private ColorId GetRandomColor(string configItemType)
		{
			ColorId color = ColorId.Random;
			if (configItemType == "k") {
				List<ColorId> availableKeys = new List<ColorId>();
				foreach (KeyValuePair<ColorId, int> pair in chests.chestHitpointsOnTheBoard) {
					ColorId colorId = pair.Key;
					int chestHitpoints = pair.Value;
					int keyCount = 0;
					// Key counts are stored under "Key_" plus the colour's number; a missing entry
					// leaves keyCount at 0.
					itemCounter.itemCounts.TryGetValue(string.Format("{0}_{1}", ItemTypeId.Key, (int)colorId), out keyCount);
					if (chestHitpoints - keyCount > 0) {
						availableKeys.Add(colorId);
					}
				}
				color = availableKeys.Random();
			} else {
				color = round.GetRandomColor(false);
			}
			return color;
		}
		
		/// <summary>
		/// Only entities with an ItemType that is an auto-fill objective count. The target grows by
		/// the entity's hitpoints, or by 1 without a Hitpoints component, so a 3-hitpoint cover
		/// adds 3. Progress is fetched and rebroadcast only after the target changes, so listeners
		/// see the raised target.
		/// </summary>
		private void UpdateObjectives(Entity item)
		{
			bool itemIsGem = item.HasComponent(CId.ItemType);
			bool isObjectiveInAutoFillMode = itemIsGem && objectives.IsAutoFillObjective(item.GetComponent<ItemType>(CId.ItemType).id);
			if (itemIsGem && isObjectiveInAutoFillMode) {
				int hitpoints = 1;
				if (item.HasComponent(CId.Hitpoints)) {
					Hitpoints hp = item.GetComponent<Hitpoints>(CId.Hitpoints);
					hitpoints = hp.amount;
				}
				objectives.typeWinningConditions[item.GetComponent<ItemType>(CId.ItemType).id] += hitpoints;
				var progress = new ReturnValue<List<ObjectiveProgress>>();
				getObjectiveProgress.Dispatch(progress);
				objectiveProgressUpdated.Dispatch(progress.value);
			}
		}

		/// <summary>
		/// Always creates a normal gem on the items layer, coloured from the spawner's ItemColor. A
		/// new cover is built only when the covers layer holds the None placeholder. Otherwise the
		/// existing cover is returned unchanged and type and hitpoints go unused.
		/// </summary>
		private Entity SpawnCover(ItemTypeId type, float delay, int hitpoints, string option = "")
		{
			
			//create a gem below the cover
			var gemEntity = repo.CreateEntity();
			itemFactory.InitNormalGem(gemEntity, index, item.GetComponent<ItemColor>(CId.ItemColor).id );
			AddDelay(gemEntity, delay);
			board.SetItemAt(LayerId.Items, gemEntity, index);

			Entity spawned = board.GetItemAt(LayerId.Covers, index);
			if (spawned.HasComponent(CId.None)) {
				spawned = repo.CreateEntity();
				switch (type) {
					case ItemTypeId.Caged:
						itemFactory.InitCagedCover(spawned, index, false, hitpoints, option);
						break;
					case ItemTypeId.Marmalade:
						itemFactory.InitMarmaladeCover(spawned, index, false, hitpoints);
						break;
				}
				AddDelay(spawned, delay);
				board.SetItemAt(LayerId.Covers, spawned, index);
			}
			return spawned;
		}

		/// <summary>
		/// With a positive delay the AddItemView marker is replaced by DelayedAddItemView carrying
		/// the delay; zero or negative delays leave the entity as it is.
		/// </summary>
		private static void AddDelay(Entity item, float delay)
		{
			if (delay > 0) {
				item.RemoveComponent(CId.AddItemView);
				DelayedAddItemView delayedView = item.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView);
				delayedView.delay = delay;
			}
		}

		/// <summary>
		/// Filters a copy of spawningSet and then draws one entry by weight. The copy holds the
		/// same SpawningItem objects, so the accumulatedProbability written below is stored on the
		/// set's own entries and rewritten on every call.
		/// </summary>
		private SpawningItem GetSpawningItem(List<SpawningItem> spawningSet, bool canSpawnClimber)
		{
			SpawningItem toSpawn = new SpawningItem {
				configItemType = "*",
				hitpoints = 1
			};
			List<SpawningItem> itemsToSpawn = new List<SpawningItem>(spawningSet);
			//remove completed tasks
			foreach (var pair in objectives.typeWinningConditions) {
				var collected = roundStats.GetAmountCollected(pair.Key);
				// Once an objective's collected amount reaches its target, every entry mapping to
				// that type is removed. Entries whose code is absent from
				// ConfigItemType.ToItemTypeId are never removed by this pass.
				if (collected >= pair.Value) {
					foreach (var item in spawningSet) {
						ItemTypeId objectiveType;
						if (ConfigItemType.ToItemTypeId.TryGetValue(item.configItemType, out objectiveType)) {
							if (objectiveType == pair.Key) {
								itemsToSpawn.Remove(item);
							}
						}
					}
				}
			}
			// Removing an entry that the objective pass already dropped does nothing, because
			// List.Remove then finds no match.
			foreach (SpawningItem item in spawningSet) {
				//remove climbers if one is immenent
				if (item.configItemType == "c" && !canSpawnClimber) {
					itemsToSpawn.Remove(item);
				} else {
					ItemTypeId type;
					if (ConfigItemType.ToItemTypeId.TryGetValue(item.configItemType, out type)) {
						//remove based on maxspawnamount and amount on board
						int remainingSpawnAmount = 0;
						//special case keys:
						if (type == ItemTypeId.Key) {
							int lockedKeyAmount = 0;
							int currentKeyAmount = 0;
							int totalChestHitpoints = 0;
							foreach (var chestHitpoint in chests.chestHitpointsOnTheBoard) {
								var colorId = chestHitpoint.Key;
								var hitpoints = chestHitpoint.Value;
								var currentKeyCountTemp = 0;
								itemCounter.itemCounts.TryGetValue(string.Format("{0}_{1}", ItemTypeId.Key, (int)colorId), out currentKeyCountTemp);
								currentKeyAmount += currentKeyCountTemp;
								totalChestHitpoints += hitpoints;
								if (chests.lockedKeys.ContainsKey(colorId)) {
									lockedKeyAmount += chests.lockedKeys[colorId];
								}
							}
							var maxKeyAmount = 0;
							// A missing maximum leaves maxKeyAmount at 0, so only locked keys can
							// raise the cap.
							level.itemMaxSpawnAmount.TryGetValue(type.ToString(), out maxKeyAmount);
							// Keys are capped by the chests on the board. With a configured
							// maximum of 2, 1 locked key and 5 chest hitpoints, the cap is min(3,
							// 5) = 3; with 2 keys counted, 1 more may spawn.
							maxKeyAmount = Mathf.Min(maxKeyAmount + lockedKeyAmount, totalChestHitpoints);
							remainingSpawnAmount += Mathf.Max(maxKeyAmount - currentKeyAmount, 0);
						} else if (type == ItemTypeId.CamouflageKey && !chests.chestHitpointsOnTheBoard.ContainsKey(ColorId.Camouflage)) {
							// Camouflage keys are blocked while no camouflage chest is on the
							// board; with one present they fall through to the general cap below.
							remainingSpawnAmount = 0;
						} else {
							var currentItemCount = 0;
							itemCounter.itemCounts.TryGetValue(type.ToString(), out currentItemCount);
							var maxItemCount = 0;
							
							// Types without a configured maximum are capped at 100 on the board.
							if(!level.itemMaxSpawnAmount.TryGetValue(type.ToString(), out maxItemCount)){
								maxItemCount = 100;
							}
							// A type never counted in itemCounts starts from 0, so only the cap
							// limits it.
							remainingSpawnAmount = maxItemCount - currentItemCount;
						}
						if (remainingSpawnAmount <= 0) {
							itemsToSpawn.Remove(item);
						}
					}
				}
			}
			//recalculate probability for the current item list:
			if (itemsToSpawn.Count > 0) {
				// Running totals turn weights into ranges: weights 10, 30, 60 become 10, 40, 100.
				int accumulatedProbability = 0;
				foreach (var item in itemsToSpawn) {
					accumulatedProbability += item.probability;
					item.accumulatedProbability = accumulatedProbability;
				}
			}
			if (itemsToSpawn.Count != 0) {
				int maxAccumulatedProbability = itemsToSpawn[itemsToSpawn.Count - 1].accumulatedProbability;
				// The last total is the bound for the draw. A draw of 25 is not below 10 but is
				// below 40, which selects the second entry.
				int random = SeededRandom.NextInt(maxAccumulatedProbability);
				foreach (SpawningItem item in itemsToSpawn) {
					if (random < item.accumulatedProbability) {
						toSpawn = item;
						break;
					}
				}
			}
			// If every entry was filtered out, the "*" default with 1 hitpoint is returned.
			return toSpawn;
		}
	}
}
