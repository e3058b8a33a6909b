/*
 * Collateral hits on entities with CollateralDelay become a delayed Triggered event plus a
 * Triggered component, with AutoMerging prevented; all other entities are hit normally.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HitCollateral : HitAllLayers
	{
		protected override void Hit(Entity item)
		{
			if (item.HasComponent(CId.CollateralDelay)) {
				ItemEvents container = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event delayedHit = new ItemEvents.Event {id = ItemEventId.Triggered};
				delayedHit.AddBaseDelay(item);
				container.events.Add(delayedHit);

				item.EnsureComponent(CId.Triggered);
				item.PreventComponent(CId.AutoMerging);
			} else {
				base.Hit(item);
			}
		}
	}
}
