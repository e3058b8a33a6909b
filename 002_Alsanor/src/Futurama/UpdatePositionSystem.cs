/*
 * Moves items along eased paths each tick. After a start delay counts down, elapsed time drives an
 * easing function between the start and target points. On completion the item snaps to the target,
 * then either takes the next Moving from its queue or finishes, firing a bounce event and sound if
 * it was bouncing. Every tick past the delay flags the screen position for rendering.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class UpdatePositionSystem : FuturamaSystem
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ITimeTicker timeTicker { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.Moving,
				CId.ScreenPosition,
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var movingItem = item.GetComponent<Moving>(CId.Moving);
			movingItem.delay -= timeTicker.delta;
			if(movingItem.delay > 0f)
			{
				return;
			}

			var pos = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
			movingItem.elapsed += timeTicker.delta;
			// Once elapsed reaches duration, the target is assigned directly, so the end point is
			// exact whatever the easing returns.
			bool completed = movingItem.elapsed >= movingItem.duration;
			if(completed == false)
			{
				pos.x = GetPos(movingItem.startX, movingItem.targetX, movingItem);
				pos.y = GetPos(movingItem.startY, movingItem.targetY, movingItem);
			}
			else
			{
				pos.x = movingItem.targetX;
				pos.y = movingItem.targetY;

				if(item.HasComponent(CId.MovingQueue))
				{
					var queue = item.GetComponent<MovingQueue>(CId.MovingQueue);
					// The next segment starts on the following tick, and the queue component is
					// dropped once it is empty.
					item.ReplaceComponent(CId.Moving, queue.queue.Dequeue());
					if(queue.queue.Count == 0)
					{
						item.RemoveComponent(CId.MovingQueue);
					}
				}
				else
				{
					item.RemoveComponent(CId.Moving);
					// Bouncing finished
					if(item.HasComponent(CId.Bounce))
					{
						var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
						var itemEvent = new ItemEvents.Event { id = ItemEventId.Bounce };
						itemEvents.events.Add(itemEvent);

						var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
						playSound.audioId = AudioId.Trickling;

						item.RemoveComponent(CId.Bounce);
					}
				}
			}
			
			item.EnsureComponent(CId.UpdateScreenPosition);
		}

		private float GetPos(float origin, float target, Moving movingItem)
		{
			float length = target - origin;
			// The easing receives elapsed, duration, a start of 0 and the change in length, and
			// its offset is added to origin. With origin 10, target 30 and a linear equation at
			// the halfway point, the result is 10 + 10 = 20.
			float position = movingItem.equation(movingItem.elapsed, movingItem.duration, 0, length);
			return origin + position;
		}
	}
}
