/*
 * Places an ink splash special at the activated cell. The item being replaced is hit and tinted,
 * and a new ink splash entity with a TintSplash view event is created at the index. Neighboring
 * items are tinted too, and the splash is marked Activated. Each tint is an additive black
 * board-item effect queued as an item event.
 */
using Entitas;
using strange.extensions.injector.api;
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class ActivateInkSplashCompanion : ActivatePlaceSpecialCompanion
	{
		private const float BOARD_ITEM_EFFECT_BASE_DELAY = 0.5f;

		private readonly Color BOARD_ITEM_EFFECT_COLOR = new Color(0.0f, 0.0f, 0.0f, 1.0f);
		
		[Inject]
		public HitItemSignal hitItem { get; set; }
		
		[Inject]
		public IEntityCache entityCache { get; set; }
		

		protected override void HandleOldItem(Entity item, int index)
		{
			hitItem.Dispatch(item, true);

			//prevent associated single flyup view cycle with new item object when removed and allows to die instead
			item.EnsureComponent(CId.PreventFlyUpOnce);

			AddTint(item);
		}

		protected override void InitSpecial(Entity item, int index)
		{
			var newItem = entityCache.CreateEntity();

			itemFactory.InitInkSplash(newItem, index);
			AttachViewEvent(newItem);

			var neighborIndices = board.GetNeighborIndices(index);

			foreach (var neighborIndex in neighborIndices)
			{
				// Neighbors whose item stack at that cell carries DestroyStopping are not tinted.
				if (board.GetItemsAt(neighborIndex).HasComponent(CId.DestroyStopping)) continue;
				AddTint(board.GetItemAt(LayerId.Items, neighborIndex));
			}

			newItem.AddComponent<Activated>(CId.Activated);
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
		/// Queues an opaque black additive tint that starts after 0.5 seconds, runs for 0.5 seconds
		/// and resets after 1.5 seconds.
		/// </summary>
		private void AddTint(Entity item)
		{
			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var eventItem = new ItemEvents.Event
			{
				id = ItemEventId.TintBoardItem
			};
			eventItem.options["color"] = BOARD_ITEM_EFFECT_COLOR;
			eventItem.options["duration"] = 0.5f;
			eventItem.options["resetTime"] = 1.5f;
			eventItem.options["type"] = TintBoardItem.TiniBoardType.Additive;
			eventItem.delay = BOARD_ITEM_EFFECT_BASE_DELAY;

			itemEvents.events.Add(eventItem);
		}
	}
}
