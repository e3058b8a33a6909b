/*
 * Turns a rotating item one step on each ToRotate request. The turn happens only after a swap and
 * only when nothing at the item's board cell carries PreventRotation. The new direction goes to
 * the view as a Rotate event.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	internal class RotateSystem : FuturamaSystem
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IBoard board { get; set; }

		protected override int[] GetTypeIds()
		{
			return new[]
			{
				CId.BoardPosition,
				CId.Rotating,				
				CId.ToRotate
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var rotating = item.GetComponent<Rotating>(CId.Rotating);

			bool isPrevented = false;
			var entities = board.GetItemsAt(item.GetComponent<BoardPosition>(CId.BoardPosition).index);
			// Any entity at the cell, including the item itself, can block the turn.
			foreach(var entity in entities)
			{
				isPrevented |= entity.HasComponent(CId.PreventRotation);
			}
			if(rotating.isRotating && isPrevented == false && round.lastActionType == LastActionType.Swap)
			{
				rotating.direction++;
				// Directions run from 0 to 5, so turning from 5 wraps to 0.
				if(rotating.direction >= 6)
				{
					rotating.direction = 0;
				}
				var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				var itemEvent = new ItemEvents.Event { id = ItemEventId.Rotate };
				itemEvent.options["direction"] = rotating.direction;
				itemEvents.events.Add(itemEvent);
			}
			// The request is cleared even when the turn is blocked.
			item.RemoveComponent(CId.ToRotate);
		}
	}
}
