/*
 * Preselects two random swappable cells as the item-swap input. With fewer than two swappable
 * cells nothing is selected, but the base command still enters the activating phase.
 */
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama 
{
    public class ActivateItemSwapBoost : ActivateBoost 
    {
		[Inject] public IBoard board { get; set; }
		[Inject] public IItemHelper itemHelper { get; set; }
		
        protected override void Activate() 
        {
            var swappableIndexList = new List<int>();
            // Every index from 0 to board.count - 1 is tested.
            for(int i = 0; i < board.count; i++)
			{
		    	if(itemHelper.IsSwappable(i))
					swappableIndexList.Add(i);
			}
			if(swappableIndexList.Count < 2)
			{
				return;
			}
			
            swappableIndexList.Shuffle();
            SetBoostSelection(swappableIndexList[0]);
            SetBoostSelection(swappableIndexList[1]);
        }
    }
}
