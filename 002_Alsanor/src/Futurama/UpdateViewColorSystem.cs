/*
 * Applies a colour change to an item's view. Normal items with a board layer get the colour's
 * sprite on the Items layer and a layer update. Every item gets an UpdateColor event carrying the
 * colour, delayed by its base delay.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class UpdateViewColorSystem : FuturamaSystem
	{
		[Inject]
		public IColors colors {get;set;}
		
		protected override int[] GetTypeIds()
		{
			return new[] { CId.ItemColor, CId.UpdateViewColor };
		}

		protected override void Process(Entitas.Entity item)
		{
			var itemColorComponent = item.GetComponent<ItemColor>(CId.ItemColor);
			// ItemType is read without a check whenever BoardItemLayer is present.
			if(item.HasComponent(CId.BoardItemLayer) && item.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal)
			{
				var boardItemLayer = item.GetComponent<BoardItemLayer>(CId.BoardItemLayer);
				boardItemLayer.id = LayerId.Items;
				boardItemLayer.spriteId = colors.GetSpriteId(itemColorComponent.id);
				item.EnsureComponent(CId.UpdateLayer);
			}

			var itemEvent = new ItemEvents.Event { id = ItemEventId.UpdateColor };
			itemEvent.options["color"] = itemColorComponent.id;
			itemEvent.AddBaseDelay(item);
			var itemEventsComponent = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEventsComponent.events.Add(itemEvent);
			
			// The request is cleared after the event is queued, so each colour change is sent
			// once.
			item.RemoveComponent(CId.UpdateViewColor);
		}
	}
}
