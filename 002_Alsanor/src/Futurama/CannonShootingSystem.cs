/*
 * Fires a cannon along the direction stored in its Rotating component instead of one derived from
 * the activation. It finds targets, animates, calls Shoot and queues an Activated event. Cannons
 * marked DissolveAfterActivation are also scored as losing hitpoints and are sent to be removed
 * and dissolved. The bullet sound is queued last, on the same base delay.
 */
using Entitas;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class CannonShootingSystem : ShootingSystem
	{
		public CannonShootingSystem() { }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }

		[Inject]
		public AnimateDissolveItemSignal dissolveItem { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.CannonShooting, CId.Rotating, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			// Only Activated is removed, so CannonShooting and Rotating stay on the entity.
			item.RemoveComponent(CId.Activated);

			int fromIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			// The direction is taken from Rotating, so it depends on the cannon's stored
			// orientation, not on which neighbour activated it.
			int direction = item.GetComponent<Rotating>(CId.Rotating).direction;

			List<int> affectedIndices = new List<int>();
			findShootingTargets.Dispatch(affectedIndices, new FindShootingTargets.Arguments
			{
				sourceType = ItemTypeId.Cannon,
				startIndex = fromIndex,
				direction = direction
			});

			float baseDelay = 0;
			if (item.HasComponent(CId.ItemEventsBaseDelay))
			{
				baseDelay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}

			animationHelper.AddDelayedAnimation(fromIndex, affectedIndices, settings.view.bulletAnimationDelay, baseDelay);

			// Passes false where the bomb and bullet systems pass true.
			Shoot(fromIndex, affectedIndices, false);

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

			if (item.HasComponent(CId.DissolveAfterActivation))
			{
				RegisterHitpointsLost hitpointsLost = item.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
				// The loss adds to any amount already registered. An item without Hitpoints counts
				// as 1; one with Hitpoints amount 3 adds 3.
				hitpointsLost.amount += !item.HasComponent(CId.Hitpoints) ? 1 : 
					item.GetComponent<Hitpoints>(CId.Hitpoints).amount;

				// The view is kept (removeView false) and no replacement is spawned, and
				// dissolveItem then receives the same entity.
				removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });
				dissolveItem.Dispatch(item);
			}

			PlaySound itemCannonSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemCannonSound.audioId = AudioId.Bullet;
			itemCannonSound.delay = baseDelay;
		}
	}
}
