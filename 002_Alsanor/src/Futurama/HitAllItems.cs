/*
 * Hits every board cell through hitCollateral with false, after scheduling a board-wide delayed
 * animation that starts from the item's cell, or from index 0 when no item is injected.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HitAllItems : Command
	{
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public HitCollateralSignal hitCollateral { get; set; }
		[Inject]
		public IAnimationHelper animationHelper { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public Entity item { get; set; }
		
		public override void Execute()
		{
			int delayIndex = 0;

			if (item != null) {
				delayIndex = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			}

			animationHelper.AddDelayedAnimation(delayIndex, board.allIndices, 0.2f, 0.5f);
			
			foreach (int index in board.allIndices) {
				hitCollateral.Dispatch(index, false);
			}
		}
	}	
}
