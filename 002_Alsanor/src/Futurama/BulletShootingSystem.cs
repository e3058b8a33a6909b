/*
 * Fires a plain bullet from an activated item, in the same way as the bomb system. The direction
 * comes from the board index and Activated.fromIndex, and the target indices come from
 * findShootingTargets. The animation, Shoot call, Activated event and Bullet sound all use one
 * base delay.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class BulletShootingSystem : ShootingSystem
	{
		public BulletShootingSystem() { }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.BulletShooting, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			// Clearing BulletShooting first breaks the component set this system asks for, while
			// Activated stays on the item.
			item.RemoveComponent(CId.BulletShooting);

			int fromIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			int toIndex = item.GetComponent<Activated>(CId.Activated).fromIndex;
			int direction = GetDirection(fromIndex, toIndex);

			List<int> affectedIndices = new List<int>();
			findShootingTargets.Dispatch(affectedIndices, new FindShootingTargets.Arguments
			{
				sourceType = ItemTypeId.Bullet,
				startIndex = fromIndex,
				direction = direction
			});

			// Without an ItemEventsBaseDelay component the delay stays 0, so the animation, event
			// and sound start at once.
			float baseDelay = 0;
			if (item.HasComponent(CId.ItemEventsBaseDelay))
			{
				baseDelay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}

			animationHelper.AddDelayedAnimation(fromIndex, affectedIndices, settings.view.bulletAnimationDelay, baseDelay);

			// The third argument is true here and for bombs, but false for cannons.
			Shoot(fromIndex, affectedIndices, true);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event itemEvent = new ItemEvents.Event
			{
				id = ItemEventId.Activated,
				options =
				{
					{ "directions", new int[] { direction } }
				},
				delay = baseDelay
			};

			itemEvents.events.Add(itemEvent);

			PlaySound itemBulletSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemBulletSound.audioId = AudioId.Bullet;
			itemBulletSound.delay = baseDelay;
		}
	}
}
