/*
 * Spawns climbers on free climber-spawning cells when climber.shouldSpawn is set, limited by the
 * level's per-type minimum, maximum and spawn percentage against the current count in itemCounter.
 * Each successful cell has its item scored and removed, then replaced by a new climber in a random
 * round color carrying an Appear event. All tried indices are then passed to checkClimberColors.
 */
using Entitas;
using System.Collections.Generic;
using strange.extensions.command.impl;
using System;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class HandleSpawnClimber : Command
	{
		[Inject] public IBoard board { get; set; }
		[Inject] public ILevel level { get; set; }
		[Inject] public IItemFactory itemFactory { get; set; }
		[Inject] public IItemHelper itemHelper { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public CheckClimberColorsSignal checkClimberColors { get; set; }
		[Inject] public IItemCounter itemCounter { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public IEntityCache entityCache { get; set; }
		[Inject] public ScoreItemHitsSignal scoreItemHits { get; set; }
		[Inject] public IClimber climber { get; set; }

		public override void Execute()
		{
			if (!climber.shouldSpawn) {
				return;
			}

			// The flag is reset before any early return, so one request gives at most one spawn
			// attempt.
			climber.shouldSpawn = false;

			int targetMin = 0;
			// TryGetValue sets the out value to 0 when the key is missing, so absent level entries
			// act as zero, and a missing maximum stops spawning below.
			level.itemMinSpawnAmount.TryGetValue(ItemTypeId.Climber.ToString(), out targetMin);

			int targetMax = 0;
			level.itemMaxSpawnAmount.TryGetValue(ItemTypeId.Climber.ToString(), out targetMax);

			if (targetMax < 1) {
				return;
			}

			int count = 0;
			itemCounter.itemCounts.TryGetValue(ItemTypeId.Climber.ToString(), out count);

			if (count >= targetMax) {
				return;
			}

			int percentage = 0;
			level.itemSpawnPercentages.TryGetValue(ItemTypeId.Climber.ToString(), out percentage);

			if (percentage < 1) {
				return;
			}

			var freeSpawnFieldIndices = GetFreeSpawnFieldIndices();

			if (freeSpawnFieldIndices.Count == 0) {
				return;
			}

			var spawnedIndices = new List<int>();

			// The number of cells tried is the remaining room or the free cell count, whichever is
			// smaller: with max 3, count 1 and 5 free cells, 2 cells are tried.
			for (int i = 0, max_i = Math.Min(targetMax - count, freeSpawnFieldIndices.Count); i < max_i; i++) {
				int index = freeSpawnFieldIndices[i];
				// Every tried index is recorded, including those whose roll fails.
				spawnedIndices.Add(index);
				var random = SeededRandom.NextInt(100);

				// While the count is below the minimum, the roll is forced to 100, which passes
				// the check below for any percentage.
				if (targetMin > count) {
					random = 100;
				}

				// With percentage 30, the spawn happens when the roll is 70 or more.
				if (random >= 100 - percentage) {
					var item = board.GetItemAt(LayerId.Items, index);

					// Items without a scoring value get destroy damage and their hits scored
					// before removal.
					if (!item.HasComponent(CId.ScoringValue)) {
						item.EnsureComponent<Damage>(CId.Damage).destroy = true;
						scoreItemHits.Dispatch(item);
					}

					removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options {
						removeView = true,
						spawnItem = false
					});

					var registerHitpointsLost = item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
					// The registered loss is the item's remaining hitpoints, or 1 if it has no
					// Hitpoints component.
					registerHitpointsLost.amount = !item.HasComponent(CId.Hitpoints) ? 1 : item.GetComponent<Hitpoints>(CId.Hitpoints).amount;

					var climberEntity = entityCache.CreateEntity();
					var colorId = round.GetRandomColor();
					itemFactory.InitClimber(climberEntity, index, colorId);
					board.SetItemAt(LayerId.Items, climberEntity, index);

					var itemEvents = climberEntity.EnsureComponent<ItemEvents>(CId.ItemEvents);
					var eventData = new ItemEvents.Event {
						id = ItemEventId.Appear
					};
					itemEvents.events.Add(eventData);

					count++;
				}

				if (freeSpawnFieldIndices.Count == 0) {
					break;
				}
			}

			checkClimberColors.Dispatch(spawnedIndices);
		}

		/// <summary>
		/// Spawn markers are found on the Covers layer, and cells whose item is already climbing or
		/// prevents climber spawning are skipped. Avoided cells are shuffled and appended after the
		/// shuffled available ones, so they are used only after all available cells are used.
		/// </summary>
		private IList<int> GetFreeSpawnFieldIndices()
		{
			var spawnFieldIndices = board.FindItemIndicesWithComponent(LayerId.Covers, CId.ClimberSpawning);
			var availableIndices = new List<int>();
			var avoidedIndices = new List<int>();

			foreach (int index in spawnFieldIndices) {
				var item = board.GetItemAt(LayerId.Items, index);

				if (!item.HasComponent(CId.Climbing) && !item.HasComponent(CId.PreventSpawningClimber)) {
					if (item.HasComponent(CId.AvoidedBySpawningClimber)) {
						avoidedIndices.Add(index);
					} else {
						availableIndices.Add(index);
					}
				}
			}

			availableIndices.Shuffle();
			avoidedIndices.Shuffle();
			availableIndices.AddRange(avoidedIndices);

			return availableIndices;
		}
	}
}
