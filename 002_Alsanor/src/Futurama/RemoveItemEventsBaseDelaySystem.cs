/*
 * Strips the ItemEventsBaseDelay component from each entity that carries one and does nothing
 * else.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class RemoveItemEventsBaseDelaySystem : FuturamaSystem
	{
		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.ItemEventsBaseDelay
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			item.RemoveComponent(CId.ItemEventsBaseDelay);
		}
	}
}
