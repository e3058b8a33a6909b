/*
 * Locks components on the items sharing a board cell with a Locking item. Each (layer, component
 * id) pair in componentsToLock names the item at that layer, and a component it has is moved into
 * its Locked list. ComponentUnlockingSystem later restores those components. ToBeLocked is removed
 * at the end, so the pass runs once per request.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public class ComponentLockingSystem : FuturamaSystem
	{
		public ComponentLockingSystem() { }

		[Inject]
		public IBoard board { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.Locking, CId.ToBeLocked };
		}

		protected override void Process(Entity item)
		{
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			Locking locking = item.GetComponent<Locking>(CId.Locking);

			// The count is read into i once, before the loop starts.
			for (int i = locking.componentsToLock.Count, j = 0; j < i; j++)
			{
				var layer = locking.componentsToLock[j].Key;
				var component = locking.componentsToLock[j].Value;

				var target = board.GetItemAt(layer, index);
				LockComponent(target, component);

				// The collider event is queued whether or not LockComponent found the component on
				// the target.
				if (component == CId.BlockShootingAndExplosions)
				{
					ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.UpdateCollider };
					itemEvent.options["value"] = false;

					target.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(itemEvent);
				}
			}

			item.RemoveComponent(CId.ToBeLocked);
		}

		private void LockComponent(Entity e, int componentToLock)
		{
			// A missing component is skipped, so repeating a pair does no harm: the second call
			// finds the component already gone.
			if (!e.HasComponent(componentToLock))
			{
				return;
			}

			var component = e.GetComponent(componentToLock);
			e.RemoveComponent(componentToLock);

			Locked locked = e.EnsureComponent<Locked>(CId.Locked);
			// The component instance is stored with its id so unlocking can put the same object
			// back.
			locked.lockedComponents.Add(new System.Collections.Generic.KeyValuePair<int, Entitas.IComponent>(componentToLock, component));
		}
	}
}
