/*
 * Hits the entity stack at one index from the top layer down, dispatching hitItem with the destroy
 * flag for each collected entity; Hit is virtual so HitCollateral can change how each entity is
 * hit.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Futurama;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class HitAllLayers : Command
	{
		[Inject]
		public int index { get; set; }
		[Inject]
		public bool destroy { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public HitItemSignal hitItem { get; set; }
		
		public override void Execute()
		{
			IList<Entity> layers = CollectHittableItems();
			
			for (int i = 0; i < layers.Count; i++) {
				Entity item = layers[i];
				Hit(item);
			}
		}

		IList<Entity> CollectHittableItems()
		{
			List<Entity> items = new List<Entity>();
			IList<Entity> layers = board.GetItemsAt(index);
			// In destroy mode a DestroyStopping entity cancels the whole cell, layers above it
			// included. Otherwise a HitStopping entity is hit itself but shields the layers
			// beneath: in the stack [field, item, cover] with a HitStopping cover, only the cover
			// is hit.
			for (int i = layers.Count - 1; i >= 0; --i) {
				Entity item = layers[i];
				items.Add(item);
				if (destroy) {
					if (item.HasComponent(CId.DestroyStopping)) {
						items.Clear();
						break;
					}
				} else {
					if (item.HasComponent(CId.HitStopping)) {
						break;
					}
				}
			}
			return items;
		}

		protected virtual void Hit(Entity item)
		{
			hitItem.Dispatch(item, destroy);
		}
	}	
}
