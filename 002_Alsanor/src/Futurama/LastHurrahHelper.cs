/*
 * Static form of the fireworks activation step. It marks each activatable, not yet activated item
 * as Activated and gives it a random base delay scaled by the fireworks duration. It prevents
 * HitStopping and DestroyStopping on the item's whole stack and reports whether anything was
 * activated. Unlike LastHurrahEnterHandleItems.ActivateItems, it leaves Exploding amounts
 * unchanged.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	static class LastHurrahHelper
	{
		// Start activating the board fireworks
		public static bool ActivateItems(IBoard board, ISettings settings)
		{
			bool isSomethingActive = false;

			IList<int> indices = board.allIndices;
			for (int i = 0, count = indices.Count; i < count; i++) {
				int index = indices[i];
				Entity item = board.GetItemAt(LayerId.Items, index);
				if (item.HasComponent(CId.Activatable)) {
					if (!item.HasComponent(CId.Activated)) {
						item.AddComponent<Activated>(CId.Activated);
						Delay delay = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
						delay.delay = SeededRandom.NextFloat() * settings.view.lastHurrahFireworksAnimationDuration;
						IList<Entity> itemStack = board.GetItemsAt(index);
						for (int j = 0; j < itemStack.Count; j++) {
							Entity stackItem = itemStack[j];
							stackItem.PreventComponent(CId.HitStopping);
							stackItem.PreventComponent(CId.DestroyStopping);
						}

						isSomethingActive = true;
					}
				}
			}

			return isSomethingActive;
		}
	}
}
