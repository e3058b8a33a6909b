/*
 * Applies the hailstorm boost. ProcessBoost gathers candidate cell indices into _hitableIndices
 * from unmet color objectives, unmet type objectives and any boss battle. HitItems then adds
 * hitable direct neighbours and chooses settings.hailstormHitCount impact cells, keeping the best
 * of TRY_COUNT scored shuffles. It hits every layer of each impact cell and its radius-1 ring with
 * growing delays, then queues a SpawnHailstormEffect event that carries one HailstormHitData per
 * impact. _hitableIndices and _fallbackTargets are instance state shared by the collecting and
 * scoring methods, and ProcessBoost clears both first.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class AcceptHailstormBoost : AcceptBoost
	{
		/// <summary>
		/// Animation data for one impact: the screen point the storm flies to, its travel time, and
		/// a snapshot of each item it affected.
		/// </summary>
		public class HailstormHitData
		{
			public class AffectedItem
			{
				public Vector3 position;
				public ItemTypeId itemType;
				public ColorId color;
				public int hitpoints;
				public float shakeDuration;
				public int sortingOrder;
				public IComponentView view;
			}

			public Vector3 targetPosition;
			public float stepDuration;
			public List<AffectedItem> affectedItems = new List<AffectedItem> ();
		}

		private const int SECONDARY_TARGET_NEIGHBOUR_COUNT = 6;
		private const float TARGET_Y_OFFSET = 60;
		/// <summary>
		/// Each affected item shakes for SHAKE_BASE_DURATION plus a random share of
		/// SHAKE_DURATION_VARIATION. For example, NextFloat 0.5 gives 0.3 + 0.25 = 0.55.
		/// </summary>
		private const float SHAKE_BASE_DURATION = 0.3f;
		private const float SHAKE_DURATION_VARIATION = 0.5f;
		private const int IMPACT_RADIUS = 1;

		private const int TRY_COUNT = 10;
		private const int HIT_VALUE = 1;
		/// <summary>
		/// A cell from the original objective set scores 1000 while a plain hitable cell scores 1.
		/// A try covering more objective cells therefore beats one that only covers more plain
		/// cells, as long as plain hits stay under 1000.
		/// </summary>
		private const int OBJECTIVE_VALUE = 1000;

		[Inject] public IRoundStats roundStats { get; set; }
		[Inject] public IObjectives objectives { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public HitAllLayersSignal hitAllLayers { get; set; }
		[Inject] public IItemHelper itemHelper{ get; set; }
        [Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IEntityCache entityCache { get; set; }
		[Inject] public IItemFactory itemFactory { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public IBossBattle bossBattle { get; set; }
		[Inject] public ILevel level { get; set; }
		[Inject] public HitItemSignal hitItem { get; set; }

		/// <summary>
		/// May hold duplicates, because the color and boss paths add indices without a Contains
		/// check.
		/// </summary>
		List<int> _hitableIndices = new List<int>();
		protected override BoostType boostType {
            get { return BoostType.Hailstorm; }
        }

		/// <summary>
		/// Filled on the first scoring try of a run, then reshuffled and reused by later tries.
		/// </summary>
		List<int> _fallbackTargets = new List<int> ();

		protected override void ProcessBoost ()
		{
			_hitableIndices.Clear();
			_fallbackTargets.Clear();

			var colorsCollected = roundStats.colorsCollected;
			var typesCollected = roundStats.typesCollected;

			if (objectives.colorWinningConditions.Count > 0) {
				CollectIndicesForColorObjectives (colorsCollected);
			}

			if (objectives.typeWinningConditions.Count > 0) {
				CollectIndicesForTypesObjectives (typesCollected);
			}

			if (level.hasBoss) {
				CollectIndiciesBossBattle ();
			}

			// hitDuration is the total delay scheduled for all impacts, so the loop sound starts
			// once the last impact has played.
			var hitDuration = HitItems(settings.hailstormHitCount);
			audioService.Play(AudioId.BoostHailstorm);
			audioService.Play(AudioId.BoostHailstormLoop, delay: hitDuration);
		}

		/// <summary>
		/// Groups Items-layer indices by color, then, for each color in each condition, takes up to
		/// amount minus collected cells at random. For example, amount 10, 7 collected and 5 red
		/// cells gives Min(5, 3) = 3 red cells. When the goal is already met, the count is at most
		/// 0 and nothing is added.
		/// </summary>
		void CollectIndicesForColorObjectives (IDictionary<ColorId, int> colorsCollected)
		{
			Dictionary<ColorId, IList<int>> colorIndices = new Dictionary<ColorId, IList<int>>();
			for (var i=0; i < board.count; i++) {
				var item = board.GetItemAt(LayerId.Items, i);
				if (item.HasComponent(CId.ItemColor)) {
					var colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
					IList<int> indices;
					if (!colorIndices.TryGetValue(colorId, out indices)) {
						indices = new List<int> ();
						colorIndices[colorId] = indices;
					}
					indices.Add(i);
				}
			}

			for (var colorConditionIndex=0; colorConditionIndex < objectives.colorWinningConditions.Count; colorConditionIndex++) {
				var condition = objectives.colorWinningConditions[colorConditionIndex];
				for (int criteriaIndex=0; criteriaIndex<condition.colors.Count; criteriaIndex++) {
					var color = condition.colors[criteriaIndex];
					IList<int> indices;
					if (colorIndices.TryGetValue(color, out indices)) {
						// The shuffle makes the chosen cells random among the matching ones.
						indices.Shuffle();
						var collectedColors = colorsCollected[color];
						var neededAmount = condition.amount - collectedColors;
						var collectCount = System.Math.Min(indices.Count, neededAmount);
						for (var i = 0; i < collectCount; i++) {
							var index = indices[i];
							_hitableIndices.Add(index);
						}
					}
				}
			}
		}

		/// <summary>
		/// For each type goal not yet met: Wheel goals use cells marked as alternative targets.
		/// Droppable types use the cells in the column past them. Other types use their own indices
		/// without duplicates, taking the first (needed − collected) in the order GetIndices
		/// returns.
		/// </summary>
		void CollectIndicesForTypesObjectives (IDictionary<ItemTypeId, int> typesCollected)
		{
			foreach (var kvp in objectives.typeWinningConditions) {
				int neededAmount = kvp.Value;
				ItemTypeId type = kvp.Key;
				int collectedAmount = 0;
				typesCollected.TryGetValue (type, out collectedAmount);
				if (collectedAmount < neededAmount) {
					if (type == ItemTypeId.Wheel) {
						CollectAlternativeTargets ();
					} else {
						var indices = itemHelper.GetIndices (type);
						var isDroppable = itemHelper.IsDroppable (type);
						for (int i = 0, count = System.Math.Min (indices.Count, neededAmount - collectedAmount); i < count; i++) {
							var index = indices [i];
							if (isDroppable) {
								CollectIndicesForDroppable(index);
							} else if (!_hitableIndices.Contains(index)) {
								_hitableIndices.Add (index);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Attack drones are added first. Normal items of the boss's color combo are used only when
		/// the shared list is still empty, which means no objective cell or drone was collected.
		/// </summary>
		void CollectIndiciesBossBattle ()
		{
			foreach (var index in itemHelper.GetIndices(ItemTypeId.AttackDrone)) {
				_hitableIndices.Add(index);
			}
			if (_hitableIndices.Count == 0) {
				var colorCombo = bossBattle.players[PlayerTypeId.Boss].colorCombo;
				foreach (var item in itemHelper.GetItems(ItemTypeId.Normal)) {
					if (colorCombo.Contains(item.GetComponent<ItemColor>(CId.ItemColor).id)) {
						_hitableIndices.Add(item.GetComponent<BoardPosition>(CId.BoardPosition).index);
					}
				}
			}
		}

		/// <summary>
		/// Adds a cell once if any of its layers holds an AlternativeHailstormTarget item; the
		/// break stops the same cell from being added again.
		/// </summary>
		void CollectAlternativeTargets()
		{
			foreach (var index in board.allIndices) {
				var items = board.GetItemsAt(index);
				foreach (var item in items) {
					if (item.HasComponent(CId.AlternativeHailstormTarget)) {
						_hitableIndices.Add(index);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Scans the same column from y+1 to the last row. The first pass adds destructable
		/// blockers and the second adds hitable Items-layer items, so blockers come ahead of items
		/// in the list.
		/// </summary>
		void CollectIndicesForDroppable(int droppableIndex)
		{
			var x = board.GetGridX (droppableIndex);
			var y = board.GetGridY (droppableIndex);
			for (var yIndex=y+1; yIndex<board.height; yIndex++) {
				var index = board.GetIndex(x, yIndex);
				if (itemHelper.IsDestructableBlocker (index) && !_hitableIndices.Contains(index)) {
					_hitableIndices.Add(index);
				}
			}
			for (var yIndex=y+1; yIndex<board.height; yIndex++) {
				var index = board.GetIndex(x, yIndex);
				var item = board.GetItemAt(LayerId.Items, index);
				if (itemHelper.IsHitable (item) && !_hitableIndices.Contains(index)) {
					_hitableIndices.Add (index);
				}
			}
		}

		/// <summary>
		/// Moves each hitable neighbour from ring 1 onward that is still a candidate to the end of
		/// the list. Ring 0 is the impact cell itself, inserted by the caller.
		/// </summary>
		void MoveNeighborsToEndOfList(IList<IList<int>> neighbours, List<int> indicies)
		{
			// skip radius 0
			for (var radius = 1; radius < neighbours.Count; radius++) {
				var neighbourGroup = neighbours[radius];
				foreach (var neighbour in neighbourGroup) {
					if (indicies.Contains(neighbour) && itemHelper.IsHitable(neighbour)) {
						indicies.Remove(neighbour);
						indicies.Add(neighbour);
					}
				}
			}
		}

		float HitItems (int hitCount)
		{
			// Snapshot taken before the neighbour extension, so only the originally collected
			// cells get OBJECTIVE_VALUE.
			var optimalTargets = new HashSet<int>(_hitableIndices);
			AddHitableNeighbors(_hitableIndices);

			var targetIndices = new List<int>();
			var hitAnimationOffset = new Vector3 ();

			var hitDatas = new List<HailstormHitData>();
			// Starts at 0.2, like currentTime in PlayAnimation, so hits line up with the sounds.
			// Each impact adds its travel time (distance / 800), hits at that moment, then adds
			// 0.75. For example, a first target 400 units from the origin gives step 0.5, hits at
			// 0.7, and the next flight starts from 1.45.
			var hitlDelay = 0.2f;

			var goodTargetIndicies = GetGoodTargetIndicies (_hitableIndices, optimalTargets, hitCount, TRY_COUNT);
			for (var hitIndex = 0; hitIndex < goodTargetIndicies.Count; hitIndex++) {
				var hitData = new HailstormHitData ();
				var index = goodTargetIndicies [hitIndex];

				var neighbourIndices = board.GetNeighborIndicesInRadius (index, IMPACT_RADIUS);
				// Ring 0 is the impact cell, so it is hit before its neighbours.
				neighbourIndices.Insert (0, new List<int>{ index });

				hitData.targetPosition = board.GetScreenPos(index);
				hitData.targetPosition.y += TARGET_Y_OFFSET;

				var targetDistance = (hitData.targetPosition - hitAnimationOffset).magnitude;
				hitData.stepDuration = targetDistance / 800f;
				hitDatas.Add (hitData);

				hitlDelay += hitData.stepDuration;

				var hittedIndices = new List<int> ();
				for (var radius = 0; radius < neighbourIndices.Count; radius++) {
					var neighbourGroup = neighbourIndices [radius];
					foreach (var neighbourIndex in neighbourGroup) {
						// Cells already hit by an earlier impact are skipped, so overlapping
						// blasts don't hit a cell twice.
						if (targetIndices.Contains (neighbourIndex)) {
							continue;
						}

						var hitItems = HitAllLayersDelayed (neighbourIndex, hitlDelay);
						AddHailstormHitData (hitItems, hitData);
						hittedIndices.Add (neighbourIndex);
					}
				}

				targetIndices.AddRange (hittedIndices);
				hitlDelay += 0.75f;
				// The next flight's distance is measured from this target.
				hitAnimationOffset = hitData.targetPosition;
			}

			PlayAnimation (hitDatas);
			return hitlDelay;
		}

		/// <summary>
		/// Each try shuffles a copy of the candidates, appends the fallback targets and pops
		/// hitCount impact cells. It scores ring 0 and ring 1 of each impact, counting every cell
		/// at most once per try. The best-scoring try's impact list is returned.
		/// </summary>
		List<int> GetGoodTargetIndicies (List<int> hitableIndicies, HashSet<int> optimalTargets, int hitCount, int tries)
		{
			var indexNeighborsToRemove = new List<int>();
			var neighborsList = new List<int>(hitCount);
			var targetIndicies = new List<int>();
			var highestScore = -1;
			for (var tryIndex = 0; tryIndex < tries; tryIndex++) {
				var copiedList = new List<int> (hitableIndicies);
				copiedList.Shuffle();

				indexNeighborsToRemove.Clear();
				neighborsList.Clear();

				AddFallbackTargetsToList(copiedList);

				var hitableCount = 0;
				for (var hitIndex = 0; hitIndex < hitCount; hitIndex ++) {
					var index = copiedList.Pop();
					neighborsList.Add(index);

					var neighbours = board.GetNeighborIndicesInRadius(index, 2);
					neighbours.Insert(0, new List<int> {index});
					// Radius-2 rings are fetched but only rings 0 and 1 are scored; the larger set
					// is used by MoveNeighborsToEndOfList.
					for (var i = 0; i < System.Math.Min(2, neighbours.Count); i++) {
						var neighbourList = neighbours[i];
						foreach (var neighbour in neighbourList) {
							// Overlapping impacts don't score the same cell twice within a try.
							if (!indexNeighborsToRemove.Contains(neighbour)) {
								if (optimalTargets.Contains(neighbour)) {
									hitableCount += OBJECTIVE_VALUE;
								} else if (itemHelper.IsHitable(neighbour)) {
									hitableCount ++;
								}
								indexNeighborsToRemove.Add(neighbour);
							}
						}
					}

					MoveNeighborsToEndOfList(neighbours, copiedList);
				}

				// highestScore starts at −1, so the first try is always kept even with score 0.
				// With the strict comparison, ties keep the earlier try.
				if (hitableCount > highestScore) {
					targetIndicies.Clear();
					targetIndicies.AddRange(neighborsList);
					highestScore = hitableCount;
				}
			}
			return targetIndicies;
		}

		/// <summary>
		/// Extends the list in place with hitable direct neighbours that aren't already in it.
		/// </summary>
		void AddHitableNeighbors (List<int> indicies)
		{
			List<int> extendedIndices = new List<int> ();
			foreach (var index in indicies) {
				IList<int> neighbours = board.GetNeighborIndices(index);
				foreach (var neighbour in neighbours) {
					if (itemHelper.IsHitable(neighbour) && !_hitableIndices.Contains(neighbour) && !extendedIndices.Contains(neighbour)) {
						extendedIndices.Add(neighbour);
					}
				}
			}
			indicies.AddRange(extendedIndices);
		}

		/// <summary>
		/// Skips items without ScreenPosition and marks the rest so the hit suppresses fly-up, item
		/// spawning and, for non-activatable items, the dissolve effect. The snapshot falls back to
		/// None, 0, the Fields layer or a null view when a component is absent.
		/// </summary>
		void AddHailstormHitData (List<Entity> hitItems, HailstormHitData hitData)
		{
			foreach (var item in hitItems) {
				if (!item.HasComponent(CId.ScreenPosition)) {
					continue;
				}

				item.EnsureComponent(CId.PreventFlyUpOnce);
				item.EnsureComponent(CId.PreventItemSpawning);

				if (!item.HasComponent(CId.Activatable)) {
					item.EnsureComponent(CId.PreventDissolveEffectOnce);
				}

				var position = item.GetComponent<ScreenPosition>(CId.ScreenPosition);

				var duration = SHAKE_BASE_DURATION + SeededRandom.NextFloat() * SHAKE_DURATION_VARIATION;
				hitData.affectedItems.Add (new HailstormHitData.AffectedItem  {
					position = new Vector3 (position.x, position.y),
					itemType = !item.HasComponent(CId.ItemType) ? ItemTypeId.None : item.GetComponent<ItemType>(CId.ItemType).id,
					color = !item.HasComponent(CId.ItemColor) ? ColorId.None : item.GetComponent<ItemColor>(CId.ItemColor).id,
					hitpoints = !item.HasComponent(CId.Hitpoints) ? 0 : item.GetComponent<Hitpoints>(CId.Hitpoints).amount,
					shakeDuration = duration,
					sortingOrder = (int)(!item.HasComponent(CId.BoardPosition) ? LayerId.Fields : item.GetComponent<BoardPosition>(CId.BoardPosition).layerId),
					view = !item.HasComponent(CId.ViewComponent) ? null : item.GetComponent<ViewComponent>(CId.ViewComponent).view
				});
			}
		}

		/// <summary>
		/// The cache holds hitable Items-layer cells that aren't candidates. Every try copies the
		/// same candidate set, so the exclusion made on the first fill stays valid.
		/// </summary>
		void AddFallbackTargetsToList (List<int> indicies)
		{
			if (_fallbackTargets.Count == 0) {
				foreach (var index in board.allIndices) {
					var item = board.GetItemAt (LayerId.Items, index);
					if (itemHelper.IsHitable(item) && !indicies.Contains(index)) {
						_fallbackTargets.Add (index);
					}
				}
			}
			_fallbackTargets.Shuffle ();
			indicies.AddRange (_fallbackTargets);
		}

		/// <summary>
		/// Gives each hitable item the impact delay. ActivateOnceOnHit items get a Triggered event
		/// instead of a hit and are left out of the result, so they get no shake data. A
		/// HitStopping item ends the walk, so layers past it stay untouched.
		/// </summary>
		List< Entity > HitAllLayersDelayed (int index, float delay)
		{
			var hitItems = new List <Entity> ();
			var items = board.GetItemsAt (index);
			// we looping from end to start for error tolerance
			for (int i = items.Count -1; i >= 0; i--) {
				var item = items [i];
				// factory might create dummy items without behaviours and stuff
				// ... but every item needs hitable component
				if (itemHelper.IsHitable (item)) {
					var itemEventsDelay = item.EnsureComponent <Delay> (CId.ItemEventsBaseDelay);
					itemEventsDelay.delay = delay;
					if (item.HasComponent (CId.ActivateOnceOnHit)) {
						var events = item.EnsureComponent<ItemEvents> (CId.ItemEvents);
						var ev = new ItemEvents.Event {
							id = ItemEventId.Triggered
						};
						ev.AddBaseDelay (item);
						events.events.Add (ev);
						item.EnsureComponent (CId.Triggered);
					} else {
						hitItems.Add (item);
						hitItem.Dispatch (item, false);
					}
				}

				if (item.HasComponent(CId.HitStopping)) {
					HitFieldBelowEmptyItem (item, index, delay, hitItems);
					break;
				}
			}
			return hitItems;
		}

		/// <summary>
		/// Only an empty Items-layer item passes the hit through, to the Fields-layer item at the
		/// same index.
		/// </summary>
		void HitFieldBelowEmptyItem (Entity item, int index, float delay, List<Entity> hitItems)
		{
			if (item.GetComponent<BoardPosition>(CId.BoardPosition).layerId != LayerId.Items || !item.HasComponent(CId.Empty)) {
				return;
			}

			var fieldItem = board.GetItemAt(LayerId.Fields, index);
			var itemEventsDelay = fieldItem.EnsureComponent <Delay> (CId.ItemEventsBaseDelay);
			itemEventsDelay.delay = delay;
			hitItem.Dispatch (fieldItem, false);
			hitItems.Add (fieldItem);
		}

		/// <summary>
		/// The sound schedule follows the timing of HitItems: a moving loop for each travel time, a
		/// stop sound on arrival, and one suck sound per affected item after its shake.
		/// </summary>
		void PlayAnimation (List<HailstormHitData> hitDataList)
		{
			var events = boost.item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var ev = new ItemEvents.Event {
				id = ItemEventId.SpawnHailstormEffect
			};
			ev.options.Add("hailstormHitData", hitDataList);
			events.events.Add(ev);

			var currentTime = 0.2f;
			for (var i = 0; i < hitDataList.Count; i++) {
				var hitData = hitDataList[i];
				audioService.Play(AudioId.BoostHailstormMoving, delay: currentTime, loopDuration: hitData.stepDuration);
				currentTime += hitData.stepDuration;
				audioService.Play(AudioId.BoostHailstormStop, delay: currentTime);

				for (var j = 0; j < hitData.affectedItems.Count; j++) {
					var item = hitData.affectedItems[j];
					audioService.Play(AudioId.BoostHailstormSucking, delay: currentTime + item.shakeDuration);
				}
				currentTime += 0.75f;
			}
		}
	}
}
