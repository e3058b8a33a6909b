/*
 * Copies an entity's screen position to its view whenever UpdateScreenPosition is set, then clears
 * that flag. UpdatePositionSystem sets the flag on each tick that moves an item.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class RenderPositionSystem : FuturamaSystem
	{
		[Inject]
		public IBoard board { get; set; }

		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.ViewComponent,
				CId.ScreenPosition,
				CId.UpdateScreenPosition
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var pos = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
			float x = pos.x;
			float y = pos.y;
			var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if(viewComponent.view != null)
			{
				viewComponent.view.UpdatePosition(x, y);
			}
			// The flag is cleared even when there is no view, so that position is not sent later.
			item.RemoveComponent(CId.UpdateScreenPosition);
		}
	}
}
