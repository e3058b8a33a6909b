/*
 * Hands an entity's queued item events to its view and then clears them. If the view reports a
 * positive time, that time is stored as a DelayFinishingPhase delay.
 */
namespace Alsanor.Futurama
{
	public class RenderItemEventsSystem : FuturamaSystem
	{
		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.ViewComponent,
				CId.ItemEvents
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if(viewComponent.view == null)
			{
				// With no view, the events stay queued and ItemEventsBaseDelay is left untouched.
				return;
			}
			var itemEventsComponent = item.GetComponent<ItemEvents>(CId.ItemEvents);
			float delay = viewComponent.view.HandleItemEvents(itemEventsComponent.events);
			if(delay > 0f)
			{
				Delay d = item.EnsureComponent<Delay>(CId.DelayFinishingPhase);
				d.delay = delay;
			}
			item.RemoveComponent(CId.ItemEvents);
			item.PreventComponent(CId.ItemEventsBaseDelay);
		}
	}
}
