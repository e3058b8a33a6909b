/*
 * Serves as the base for shooting systems. Subclasses find target indices and call Shoot. Shoot
 * hits the item at the source cell and all its layers, then dispatches a collateral hit at each
 * affected index.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public abstract class ShootingSystem : FuturamaSystem
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		[Inject]
		public HitCollateralSignal hitCollateral { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IAnimationHelper animationHelper { get; set; }

		[Inject]
		public FindShootingTargetsSignal findShootingTargets { get; set; }

		[Inject]
		public HitItemSignal hitItem { get; set; }

		protected void Shoot(int index, IList<int> affectedIndices, bool hitOriginalPosition = true)
		{
			if(hitOriginalPosition)
			{
				// Passing hitOriginalPosition as false skips the source cell, so only the affected
				// indices are hit.
				hitItem.Dispatch(board.GetItemAt(LayerId.Items, index), true);
				hitAllLayers.Dispatch(index, false);
			}
			for(int i = 0, count = affectedIndices.Count; i < count; i++)
			{
				int colIndex = affectedIndices[i];
				hitCollateral.Dispatch(colIndex, false);
			}
		}

		protected int GetDirection(int index, int fromIndex)
		{
			// The board call takes fromIndex first and index second.
			return board.GetDirection(fromIndex, index);
		}
	}
}
