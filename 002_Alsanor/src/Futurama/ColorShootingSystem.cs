/*
 * Handles an activated color-shooting item. It hits the item and its cell, queues a bare Activated
 * event, and dispatches spawnItemOnColors with the activated color, the type "s" and the item's
 * index. Then it plays the rainbullet sound.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class ColorShootingSystem : ColorHandlingSystem
	{
		public ColorShootingSystem() { }

		[Inject]
		public SpawnItemOnColorsSignal spawnItemOnColors { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.ColorShooting, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			int fromIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			ColorId color = GetColorId(item);

			// HitItem reads BoardPosition, and the color is read before this point; both run while
			// ColorShooting is still on the entity.
			HitItem(item);
			
			item.RemoveComponent(CId.ColorShooting);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event 
			{ 
				id = ItemEventId.Activated
			};

			itemEvents.events.Add(itemEvent);
			
			var affectedIndices = new System.Collections.Generic.List<int>();
			// Same call as in the color-exploding system except for the type string; the new index
			// list is passed along for the signal to use.
			spawnItemOnColors.Dispatch(new ReturnValue<ColorId>{value = color}, "s", affectedIndices, fromIndex); 

			PlaySound itemRainbulletSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemRainbulletSound.audioId = AudioId.Rainbullet;
		}
	}
}
