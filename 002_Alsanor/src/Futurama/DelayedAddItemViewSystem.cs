/*
 * Waits out a per-item delay before the item's view is added. Each pass adds the frame delta to
 * timePassed. Once it reaches the delay, the view is dispatched and the item is marked for screen
 * position and layer updates. Hitpoint and border setup are pushed, and queued event delays are
 * shortened by the waited time.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	public class DelayedAddItemViewSystem : FuturamaSystem
	{
		public DelayedAddItemViewSystem() { }

		[Inject]
		public ITimeTicker timeTicker { get; set; }

		[Inject]
		public AddViewComponentSignal addViewComponent { get; set; }

		[Inject]
		public InitBordersSignal initBorders { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.DelayedAddItemView };
		}

		protected override void Process(Entity item)
		{
			DelayedAddItemView delayedAddItemView = item.GetComponent<DelayedAddItemView>(CId.DelayedAddItemView);
			delayedAddItemView.timePassed += timeTicker.delta;

			// With a delay of 0.25 and frame deltas of 0.1, this first passes on the third frame,
			// at 0.3.
			if (delayedAddItemView.delay <= delayedAddItemView.timePassed)
			{
				ViewComponent view = item.GetComponent<ViewComponent>(CId.ViewComponent);
				addViewComponent.Dispatch(view, item.creationIndex.ToString());

				// Removing the component makes this block run only once per item.
				item.RemoveComponent(CId.DelayedAddItemView);

				item.EnsureComponent(CId.UpdateScreenPosition);

				if (item.HasComponent(CId.Hitpoints))
				{
					int hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints).amount;

					Dictionary<string, object> hitpointsData = new Dictionary<string, object>();
					hitpointsData.Add("hitpoints", hitpoints);
					// hitpointsStart is 0, so the view receives the change as going from zero up
					// to the full amount.
					hitpointsData.Add("hitpointsStart", 0);

					ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
					ItemEvents.Event itemEvent = new ItemEvents.Event 
					{ 
						id = ItemEventId.HitpointsChanged,
						options = hitpointsData
					};
					
					itemEvents.events.Add(itemEvent);
				}

				if (item.HasComponent(CId.Borders))
				{
					initBorders.Dispatch(new List<int> { item.GetComponent<BoardPosition>(CId.BoardPosition).index });
				}

				if (item.HasComponent(CId.ItemEvents))
				{
					ItemEvents itemEvents = item.GetComponent<ItemEvents>(CId.ItemEvents);
					foreach (var itemEvent in itemEvents.events)
					{
						// The configured delay is subtracted, not timePassed, so the small
						// overshoot is ignored. An event queued at 0.5 with a delay of 0.25
						// becomes 0.25. The HitpointsChanged event added above starts at 0, so it
						// becomes negative.
						itemEvent.delay -= delayedAddItemView.delay;
					}
				}

				if (item.HasComponent(CId.BoardItemLayer))
				{
					item.EnsureComponent(CId.UpdateLayer);
				}
			}
		}
	}
}
