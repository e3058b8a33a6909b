/*
 * Completes a drag during the input phase. It checks that the two dragged cells are neighbors and
 * that neither holds a swap-blocking or input-blocking item. If both cells hold a swappable item,
 * it clears the origin's highlight and swaps them through the shared HandleInput helpers.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class HandleDragInput : HandleInput
	{
		[Inject]
		public PairData pair { get; set; }

		public override void Execute()
		{
			if (phases.currentType == PhaseType.ReceivingInput)
			{
				if (move.dragStarted)
				{

					int originIndex = pair.originIndex;
					int targetIndex = pair.targetIndex;

					bool areNeighbors = board.AreNeighbors(originIndex, targetIndex);
					if (!areNeighbors)
					{
						return;
					}

					var origins = board.GetItemsAt(originIndex);
					var targets = board.GetItemsAt(targetIndex);
					bool hasSwapBlocker = HasBlocker(origins, targets, CId.SwapBlocking);
					bool hasInputBlocker = HasBlocker(origins, targets, CId.InputBlocking);
					if (hasSwapBlocker || hasInputBlocker)
					{
						return;
					}

					var originItem = FindByComponent(origins, CId.Swappable);
					var targetItem = FindByComponent(targets, CId.Swappable);
					var itemIsSwappable = originItem != null && targetItem != null;
					if (itemIsSwappable)
					{
						SetSelectionLayer(move.origin);
						SwapItems(originIndex, targetIndex);
					}
				}
			}

			// This runs after the phase check, including when the phase is wrong; the early
			// returns above leave the drag flag set.
			move.dragStarted = false;

		}

		private bool HasBlocker(IList<Entity> origins, IList<Entity> targets, int compId)
		{
			// The origin cell is searched first; the target cell is checked only when the origin
			// has no item with the component.
			Entity blockItem = FindByComponent(origins, compId) ?? FindByComponent(targets, compId);
			return blockItem != null;
		}
	}
}
