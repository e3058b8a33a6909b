/*
 * Handles an activated color-sweeping item. It hits all items through hitAllItems and queues two
 * view events: ActivatedSupergem at once and Activated 0.5 seconds later. It plays the double
 * rainbow sound, then scores the item and dissolves it while keeping its view.
 */
using Entitas;
using VoBSystems.AudioService.Api;

namespace Alsanor.Futurama
{
	public class ColorSweepingSystem : ColorHandlingSystem
	{
		public ColorSweepingSystem() { }

		[Inject]
		public HitCollateralSignal hitCollateral { get; set; }

		[Inject]
		public AnimateDissolveItemSignal dissolveItem { get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public HitAllItemsSignal hitAllItems { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.ColorSweeping, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			item.RemoveComponent(CId.ColorSweeping);
			hitAllItems.Dispatch(item);

			AddItemEvent(item, ItemEventId.ActivatedSupergem);
			// The 0.5 second offset lets the Activated event play after the ActivatedSupergem one.
			AddItemEvent(item, ItemEventId.Activated, 0.5f);

			PlaySound itemRainbombSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemRainbombSound.audioId = AudioId.DoubleRainbow;

			// Removal comes after the events and sound are attached, so they are already on the
			// entity that is dissolved.
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });
			dissolveItem.Dispatch(item);
		}

		/// <summary>
		/// Creates ItemEvents if needed and appends one event with the given delay. The event is
		/// also returned, though Process ignores it.
		/// </summary>
		private ItemEvents.Event AddItemEvent(Entity item, ItemEventId id, float delay = 0)
		{
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = id, delay = delay };

			itemEvents.events.Add(itemEvent);
			return itemEvent;
		}
	}
}
