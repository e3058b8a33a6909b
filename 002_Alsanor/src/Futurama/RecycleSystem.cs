/*
 * Tears down entities marked Recycle. Each is taken off the hint list, has its view removed if one
 * exists, is stripped of all components and is handed back to the cache.
 */
using System;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class RecycleSystem : FuturamaSystem
	{
		[Inject]
		public IEntityCache cache { get; set; }

		[Inject]
		public IHint hint { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.Recycle
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			if(hint.hintedItems.Contains(item))
			{
				hint.hintedItems.Remove(item);
			}
			if(item.HasComponent(CId.ViewComponent))
			{
				ViewComponent component = item.GetComponent<ViewComponent>(CId.ViewComponent);
				if(component.view != null)
				{
					component.view.Remove();
				}
			}
			// The view must be read from ViewComponent before this line, because removing all
			// components discards it.
			item.RemoveAllComponents();
			cache.DestroyEntity(item);
		}
	}
}
