/*
 * Accepts only swappable cells as item-swap input; SwapItems sends the items at the two cells
 * toward each other's index with the configured swap duration, using the base MoveTo.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama 
{
    public class HandleItemSwapBoost : HandleBoost 
    {
		[Inject] public IItemHelper itemHelper { get; set; }
		[Inject] public ISettings settings { get; set; }
		
        protected override bool IsSelectable(int index) 
        {
            return itemHelper.IsSwappable(index);
        }
		
		protected void SwapItems(int originIndex, int targetIndex)
		{
			Entity firstEntity = board.GetItemAt (LayerId.Items, originIndex);
			Entity secondEntity = board.GetItemAt(LayerId.Items, targetIndex);

			float duration = settings.view.swapItemBoostMoveDuration;
			// Both moves use the same duration, so the two items finish together.
			MoveTo(firstEntity, targetIndex, duration);
			MoveTo(secondEntity, originIndex, duration);
		}
    }
}
