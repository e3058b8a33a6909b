/*
 * Recolors the target cells a subclass picks around the activated colored item. Execute checks the
 * source with IsValid, then calls CollectIndices and AddMainEffect. Each eligible target then
 * either takes the source color in place or, when either side is a zombie, is swapped for a new
 * entity. GetStepDelay and AddEffect are hooks for timing and view events. The neighbor subclass
 * spawns a black hole at the source and makes each target spiral into it and come back out.
 * CollectIndices must run before AddEffect because the subclass caches the source index there.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Entitas;
using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public abstract class ActivateInkBaseCompanion : ActivateCompanion
	{
		[Inject]
		public IEntityCache entityCache { get; set; }
		
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		
		[Inject]
		public IItemFactory itemFactory { get; set; }

		public override void Execute()
		{
			// Stops unless the activated item has a color and lacks PreventInkCompanionTargeting,
			// the same test GetCompanionTargets applies to ink companions.
			if (!IsValid(activatedIndex))
				return;

			var activateItem = board.GetItemAt(LayerId.Items, activatedIndex);
			var activateColorId = activateItem.GetComponent<ItemColor>(CId.ItemColor).id;

			var indices = CollectIndices(activatedIndex);
			var stepDelay = 0.0f;
			AddMainEffect(activatedIndex);
			for (int i = 0; i < indices.Count; i++)
			{
				var index = indices[i];
				var targetItem = board.GetItemAt(LayerId.Items, index);
				var targetCover = board.GetItemAt(LayerId.Covers, index);
				var itemHasColor = targetItem.HasComponent(CId.ItemColor);
				var preventColorChanging = targetItem.HasComponent(CId.PreventColorChanging);
				var containsLockingCover = targetCover.HasComponent(CId.Unlockable);
				// Targets with no color, locked against color change, or under a cover with
				// Unlockable are left untouched.
				if (!itemHasColor || preventColorChanging || containsLockingCover)
					continue;

				var color = targetItem.GetComponent<ItemColor>(CId.ItemColor);
				if (color == null)
					continue;

				// A zombie source turns each eligible target into a new zombie drone. A zombie
				// target hit by a normal color becomes a normal gem of that color. In both cases
				// the entity is replaced rather than recolored.
				if (activateColorId == ColorId.Zombie)
				{
					ZombieItemReplacement(i, targetItem, index, activateColorId, true);
				}
				else if (color.id == ColorId.Zombie)
				{
					ZombieItemReplacement(i, targetItem, index, activateColorId, false);
				}
				else
				{
					color.id = activateColorId;
					targetItem.EnsureComponent(CId.UpdateViewColor);
					stepDelay = GetStepDelay(i);
					// Math.Max keeps any longer delay already set, so an existing 0.3 with a step
					// delay of 0.1 stays 0.3.
					var delay = targetItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
					delay.delay = Math.Max(delay.delay, stepDelay);

					AddEffect(targetItem, targetItem, activateColorId, stepDelay);
				}
			}

			ActivatedCompanion();
			EnterRenderCompanionActivation();
		}

		protected virtual void AddMainEffect(int index)
		{
		}

		protected virtual float GetStepDelay(int stepIndex)
		{
			return 0.0f;
		}

		protected virtual void AddEffect(Entity oldItem, Entity newItem, ColorId colorId, float delay)
		{
		}

		protected abstract IList<int> CollectIndices(int activatedIndex);

		private bool IsValid(int index)
		{
			var target = board.GetItemAt(LayerId.Items, index);

			return target.HasComponent(CId.ItemColor) && !target.HasComponent(CId.PreventInkCompanionTargeting);
		}
		/// <summary>
		/// Marks the old entity PreventScoring and removes it while keeping its view for the
		/// transition, then builds a new entity at the same index. The new entity's immediate view
		/// is swapped for a DelayedAddItemView so it appears only after the step delay. Both
		/// entities get at least that base delay.
		/// </summary>
		private void ZombieItemReplacement(int stepIndex, Entity targetItem, int targetIndex, ColorId newColorId, bool transformToZombie)
		{
			targetItem.EnsureComponent(CId.PreventScoring);
			removeAndScoreItem.Dispatch(targetItem, new RemoveAndScoreItem.Options{removeView = false, spawnItem = false});

			var newItem = entityCache.CreateEntity();

			if (transformToZombie)
				itemFactory.InitZombieDrone(newItem, targetIndex, ColorId.Random);
			else
				itemFactory.InitNormalGem(newItem, targetIndex, newColorId);

			board.SetItemAt(LayerId.Items, newItem, targetIndex);

			var delayTime = GetStepDelay(stepIndex);
			var delay = newItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
			delay.delay = Math.Max(delay.delay, delayTime);

			newItem.RemoveComponent(CId.AddItemView);
			var delayedAdd = newItem.AddComponent<DelayedAddItemView>(CId.DelayedAddItemView);
			delayedAdd.delay = delayTime;

			var targetDelay = targetItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
			targetDelay.delay = Math.Max(targetDelay.delay, delayTime);

			AddEffect(targetItem, newItem, newColorId, delayTime);
		}
	}

	public class ActivateInkNeighborsCompanion : ActivateInkBaseCompanion
	{
		private const float FLY_OFF_DISTANCE = 2000.0f;
		private const int BOARD_CENTER_INDEX = 45;

		private int _activatedIndex;

		public ActivateInkNeighborsCompanion()
		{
		}

		protected override IList<int> CollectIndices(int activatedIndex)
		{
			// Cached for AddEffect, which needs the source's screen position; Execute calls this
			// before any AddEffect.
			_activatedIndex = activatedIndex;
			return board.GetNeighborIndices(activatedIndex);
		}

		protected override float GetStepDelay(int stepIndex)
		{
			return 0.0f;
		}

		protected override void AddMainEffect(int index)
		{
			var entity = entityCache.CreateEntity();

			itemFactory.InitBlackHole(entity, index);

			AttachViewEvent(entity);
		}

		private void AttachViewEvent(Entity item)
		{
			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);

			var eventItem = new ItemEvents.Event
			{
				id = ItemEventId.TintSplash
			};
			itemEvents.events.Add(eventItem);
		}

		/// <summary>
		/// The old item spirals toward the source, and its base delay grows by
		/// SpiralInAnimation.DURATION. The new item's LeaveBlackhole event waits that same
		/// duration, so it emerges once the spiral ends. For an in-place recolor both arguments are
		/// the same entity, which spirals in and back out.
		/// </summary>
		protected override void AddEffect(Entity oldItem, Entity newItem, ColorId colorId, float stepDelay)
		{
			base.AddEffect(oldItem, newItem, colorId, stepDelay);

			var eventItem = new ItemEvents.Event
			{
				id = ItemEventId.SpiralIn,
				options = new Dictionary<string, object>
				{
					{"targetPosition", board.GetScreenPos(_activatedIndex)}
				}
			};

			var itemEvents = oldItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEvents.events.Add(eventItem);

			var delay = oldItem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
			delay.delay += SpiralInAnimation.DURATION;

			itemEvents = newItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var itemEvent = new ItemEvents.Event
			{
				id = ItemEventId.LeaveBlackhole,
				options =
				{
					["targetPosition"] = board.GetScreenPos(_activatedIndex)
				},
				delay = SpiralInAnimation.DURATION
			};
			itemEvents.events.Add(itemEvent);

			// Only a replaced entity is hidden at its step delay; a recolored one has to stay
			// visible.
			if (oldItem == newItem)
				return;

			oldItem.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event { id = ItemEventId.Hide, delay = stepDelay});
		}
	}
}
