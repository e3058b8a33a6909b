/*
 * Fires a bomb bullet from an activated item. A direction is derived from the item's board index
 * and its Activated component, and findShootingTargets fills the list of hit indices. The bullet
 * animation is then scheduled over those indices, Shoot is called, and an Activated view event and
 * a bomb sound are queued on the item. All of this view work shares one base delay, read from
 * ItemEventsBaseDelay when the item has it.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class BombShootingSystem : ShootingSystem
	{
		public BombShootingSystem() { }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.BombShooting, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			// BombShooting is removed before any work, so the entity no longer carries the full
			// set from GetTypeIds; Activated is left on it.
			item.RemoveComponent(CId.BombShooting);

			int fromIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			// The Activated component's fromIndex is the second point handed to GetDirection.
			int toIndex = item.GetComponent<Activated>(CId.Activated).fromIndex;
			int direction = GetDirection(fromIndex, toIndex);

			List<int> affectedIndices = new List<int>();
			findShootingTargets.Dispatch(affectedIndices, new FindShootingTargets.Arguments
			{
				sourceType = ItemTypeId.BulletBomb,
				startIndex = fromIndex,
				direction = direction
			});

			float baseDelay = 0;
			if (item.HasComponent(CId.ItemEventsBaseDelay))
			{
				baseDelay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}

			animationHelper.AddDelayedAnimation(fromIndex, affectedIndices, settings.view.bulletAnimationDelay, baseDelay);

			Shoot(fromIndex, affectedIndices, true);

			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			// The "triple" flag is the only option that sets this event apart from the plain
			// bullet event; "directions" holds the single shot direction.
			ItemEvents.Event itemEvent = new ItemEvents.Event 
			{
				id = ItemEventId.Activated,
				options =
				{
					{ "directions", new int[] { direction } },
					{ "triple", true }
				},
				delay = baseDelay
			};

			itemEvents.events.Add(itemEvent);

			PlaySound itemBombSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemBombSound.audioId = AudioId.Bulletbomb;
			itemBombSound.delay = baseDelay;
		}
	}
}
