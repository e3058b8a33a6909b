/*
 * Handles an activated color-exploding item. It hits the item and its board cell, queues an
 * Activated event, and dispatches spawnItemOnColors with the activated color, the type "b" and the
 * item's index. Finally it plays the rainbomb sound with no delay.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class ColorExplodingSystem : ColorHandlingSystem
	{
		public ColorExplodingSystem() { }

		[Inject]
		public SpawnItemOnColorsSignal spawnItemOnColors { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.ColorExploding, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			ColorId color = GetColorId(item);

			// HitItem runs while ColorExploding is still present and reads BoardPosition, so it
			// must stay before the removal.
			HitItem(item);
			item.RemoveComponent(CId.ColorExploding);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Activated };

			itemEvents.events.Add(itemEvent);

			var affectedIndices = new System.Collections.Generic.List<int>();
			// The color is wrapped in a ReturnValue and given a fresh index list, which the signal
			// receives together with the source index.
			spawnItemOnColors.Dispatch(new ReturnValue<ColorId>{value = color}, "b", affectedIndices, index);

			PlaySound itemRainbombSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemRainbombSound.audioId = AudioId.Rainbomb;
		}
	}
}
