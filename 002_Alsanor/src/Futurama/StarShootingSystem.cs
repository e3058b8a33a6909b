/*
 * Fires an activated star item. It finds target indices through a signal, shoots them via Shoot
 * and staggers their animations by distance. It also queues an Activated event and a bullet sound,
 * both delayed by the item's base delay.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class StarShootingSystem : ShootingSystem
	{
		protected override int[] GetTypeIds()
		{
			return new []
			{
				CId.BoardPosition,
				CId.StarShooting,
				CId.Activated

			};
		}

		protected override void Process(Entitas.Entity item)
		{
			// StarShooting is removed first, so the item fires once for this activation.
			item.RemoveComponent(CId.StarShooting);
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			var directions = new List<int>();
			// The signal fills the list passed in. Despite its name, the list holds board indices,
			// which are passed to Shoot and AddDelayedAnimation.
			findShootingTargets.Dispatch(directions, new FindShootingTargets.Arguments()
				{
					sourceType = ItemTypeId.BulletStar,
					startIndex = index
				});
			
			float delay = 0;
			if(item.HasComponent(CId.ItemEventsBaseDelay))
			{
				delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}
			Shoot(index, directions);
			animationHelper.AddDelayedAnimation(index, directions, settings.view.bulletAnimationDelay, delay);

			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var itemEvent = new ItemEvents.Event { id = ItemEventId.Activated };
			// The event's directions are a fixed set of north-west, north and north-east,
			// regardless of the targets found.
			itemEvent.options["directions"] = new [] {
				BoardNeighbors.NORTH_WEST, BoardNeighbors.NORTH, BoardNeighbors.NORTH_EAST };
			itemEvent.delay = delay;
			
			itemEvents.events.Add(itemEvent);
			
			var playSound = item.AddComponent<PlaySound>(CId.PlaySound);
			playSound.audioId = AudioId.Bulletstar;
			playSound.delay = delay;
		}
	}
}
