/*
 * For each entity carrying both ViewComponent and AddItemView, hands the view component to
 * AddViewComponentSignal, keyed by the entity's creation index as a string. It then drops
 * AddItemView and asks for a screen-position update.
 */
using Alsanor.Futurama.Audio;
using Alsanor.Futurama.Model.Game;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    using Entitas;
    using UnityEngine;

    public class AddItemViewSystem : FuturamaSystem
	{
		public AddItemViewSystem() {}

		[Inject] public AddViewComponentSignal addViewComponent { get; set; }

		protected override int[] GetTypeIds ()
		{
			return new int[]{ CId.ViewComponent, CId.AddItemView };
		}

		protected override void Process (Entity item)
		{
			ViewComponent viewComp = item.GetComponent<ViewComponent> (CId.ViewComponent);
			addViewComponent.Dispatch (viewComp, item.creationIndex.ToString());
			item.RemoveComponent (CId.AddItemView);
            item.EnsureComponent(CId.UpdateScreenPosition);
		}
	}
}
