/*
 * Reverses component locking. Every item at the Locking item's cell that has a Locked component
 * gets all of its stored components added back, and Locked is removed. ToBeUnlocked is then
 * cleared, and the Locking component itself stays.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class ComponentUnlockingSystem : FuturamaSystem
	{
		public ComponentUnlockingSystem() { }

		[Inject]
		public IBoard board { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.Locking, CId.ToBeUnlocked };
		}

		protected override void Process(Entity item)
		{
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			// All layers at the index are checked, not only those named in componentsToLock.
			var targets = board.GetItemsAt(index);

			for (int i = targets.Count, j = 0; j < i; j++)
			{
				var target = targets[j];
				if (target.HasComponent(CId.Locked))
				{
					UnlockEntity(target);
				}
			}

			item.RemoveComponent(CId.ToBeUnlocked);
		}

		private void UnlockEntity(Entity e)
		{
			Locked locked = e.GetComponent<Locked>(CId.Locked);

			// Components are added back in the order they were locked.
			for (int i = locked.lockedComponents.Count, j = 0; j < i; j++)
			{
				var keyValuePair = locked.lockedComponents[j];
				int componentId = keyValuePair.Key;
				var component = locked.lockedComponents[j].Value;
				e.AddComponent(componentId, component);
			}

			e.RemoveComponent(CId.Locked);

			// This checks the component as restored, so the collider is re-enabled only if the
			// item holds BlockShootingAndExplosions after unlocking.
			if (e.HasComponent(CId.BlockShootingAndExplosions))
			{
				ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.UpdateCollider };
				itemEvent.options["value"] = true;

				e.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(itemEvent);
			}
		}
	}
}
