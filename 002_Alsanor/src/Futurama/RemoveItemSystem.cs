/*
 * Handles entities marked ToBeRemoved. It lowers the item counter for the entity's type, then
 * resets the entity through the item factory.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class RemoveItemSystem : FuturamaSystem
	{
		[Inject]
		public IItemCounter itemCounter { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set;}
		
		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.ToBeRemoved,
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			if(item.HasComponent(CId.ItemType))
			{
				ItemTypeId type = item.GetComponent<ItemType>(CId.ItemType).id;
				if(type == ItemTypeId.Key)
				{
					// Keys are counted per colour, so the counter key joins the type name and the
					// colour's numeric value; colour 2 gives "Key_2".
					ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
					itemCounter.RemoveItem(string.Format("{0}_{1}", ItemTypeId.Key, (int)color));
				}
				else
				{
					itemCounter.RemoveItem(type.ToString());
				}
			}
			// Entities without an ItemType are still reset, just not counted.
			itemFactory.Reset(item);
		}
	}
}
