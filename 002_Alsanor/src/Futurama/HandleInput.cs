/*
 * Base for the input commands. It holds the injected board, the current move, settings, audio and
 * signals, and offers helpers to find an item by component and to swap two items. SwapItems
 * records the pair in the current move and queues swap events on both items. It then sends each
 * item to the other's index, marks both as Moving with the same delay, enters the snapping-in
 * phase and plays the swap sound.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	public abstract class HandleInput : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ICurrentMove move { get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public SetSelectionSignal setSelection { get; set; }

		/// <summary>
		/// Returns the first entity in list order that has the component, or null when none has it
		/// or the list is empty.
		/// </summary>
		protected Entity FindByComponent(IList<Entity> entities, int compTypeId)
		{
			for (int i = 0, count = entities.Count; i < count; i++)
			{
				var entity = entities[i];
				if (entity.HasComponent(compTypeId))
				{
					return entity;
				}
			}
			return null;
		}

		protected void SwapItems(int originIndex, int targetIndex, float delay = 0)
		{
			// Both lookups use only the Items layer. Both cells must hold an item there, because
			// every call below uses them without a null check.
			var origin = board.GetItemAt(LayerId.Items, originIndex);
			var target = board.GetItemAt(LayerId.Items, targetIndex);
			move.origin = originIndex;
			move.target = targetIndex;

			// Do visual swapping via 'ItemEvents'
			AddItemEventSwapping(origin, true, delay);
			AddItemEventSwapping(target, false, delay);

			// increase clipping so that swapping items are always on top
			AddItemEventForSwapDirection(origin, originIndex, targetIndex, delay);
			// The arguments are reversed for the target, so each item gets the direction it
			// travels in.
			AddItemEventForSwapDirection(target, targetIndex, originIndex, delay);

			// Visual Feedback
			MoveTo(origin, targetIndex, settings.view.snapInDuration);
			MoveTo(target, originIndex, settings.view.snapInDuration);

			// The same delay given to the item events keeps the movement in step with the visuals.
			var moving1 = origin.EnsureComponent<Moving>(CId.Moving);
			moving1.delay = delay;

			var moving2 = target.EnsureComponent<Moving>(CId.Moving);
			moving2.delay = delay;

			// --- Audio ---
			phases.Enter(PhaseType.RenderSnappingIn);
			audioService.Play(AudioId.Swap, delay: delay);
		}

		private void AddItemEventForSwapDirection(Entity item, int originIndex, int targetIndex, float delay)
		{
			int dir = board.GetDirection(originIndex, targetIndex);
			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var data = new ItemEvents.Event()
			{
				id = ItemEventId.Swapping,
			};
			data.options["directions"] = new[] { dir };
			data.delay = delay; // sync with moving
			itemEvents.events.Add(data);
		}

		private void AddItemEventSwapping(Entity item, bool active, float delay)
		{
			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var data = new ItemEvents.Event()
			{
				id = active ? ItemEventId.SwapActive : ItemEventId.SwapPassive,
			};
			data.options["target_layer"] = active ? LayerId.ItemsSwap : LayerId.Items;
			data.delay = delay;
			itemEvents.events.Add(data);
		}

		protected void SetSelectionLayer(int itemIndex, bool selected = false)
		{
			setSelection.Dispatch(itemIndex, selected);
		}

		protected void MoveTo(Entity item, int targetIndex, float duration, bool shoudldBounce = false)
		{
			var moveData = new MoveItemData
			{
				duration = duration,
				item = item,
				targetIndex = targetIndex,
				shouldBounce = shoudldBounce
			};
			moveItemTo.Dispatch(moveData);
		}
	}
}
