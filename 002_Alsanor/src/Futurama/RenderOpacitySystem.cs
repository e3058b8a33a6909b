/*
 * Turns an UpdateOpacity request into an Update item event. The event carries the target alpha as
 * "value" and the tween time as "duration", and it is queued on ItemEvents for
 * RenderItemEventsSystem to hand to the view.
 */
namespace Alsanor.Futurama
{
	public class RenderOpacitySystem : FuturamaSystem
	{
		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.ViewComponent,
				CId.Opacity,
				CId.UpdateOpacity
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var opacity = item.GetComponent<Opacity>(CId.Opacity);
			var view = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if(view.view != null)
			{
				var itemEventsComponent = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				var itemEvent = new ItemEvents.Event { id = ItemEventId.Update };
				itemEvent.options["value"] = opacity.alpha;
				itemEvent.options["duration"] = opacity.tweenTime;
				itemEventsComponent.events.Add(itemEvent);
			}
			// The request is cleared even when there is no view, so the opacity change is not
			// queued in that case.
			item.RemoveComponent(CId.UpdateOpacity);
		}
	}
}
