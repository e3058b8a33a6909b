/*
 * Holds two systems that restore the listed components on an entity from a Reloadable component,
 * one triggered by ReloadingAfterSwap and the other by ReloadingBeforeHandleItem. Each calls
 * EnsureComponent for every id in componentIdsToReload and leaves the Reloadable in place.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class ReloadAfterSwapSystem : FuturamaSystem
	{
		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.ReloadingAfterSwap
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			// The Reloadable is stored under the trigger id, not under an id of its own.
			var reloadable = item.GetComponent<Reloadable>(CId.ReloadingAfterSwap);
			foreach(var cid in reloadable.componentIdsToReload)
			{
				item.EnsureComponent(cid);
			}
		}
	}

	public class ReloadBeforeHandleItemSystem : FuturamaSystem
	{
		protected override int[] GetTypeIds()
		{
			return new int[]
			{
				CId.ReloadingBeforeHandleItem
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			var reloadable = item.GetComponent<Reloadable>(CId.ReloadingBeforeHandleItem);
			foreach(var cid in reloadable.componentIdsToReload)
			{
				item.EnsureComponent(cid);
			}
		}
	}
}
