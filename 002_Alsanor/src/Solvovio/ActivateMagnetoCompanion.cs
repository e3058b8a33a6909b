/*
 * Pulls items of the activated item's color toward it. Every swappable item of that color is
 * counted, and cells holding Magnetic items are chosen as landing spots. Spots come first from a
 * breadth-first search out of the activated cell and, if that runs short, from further searches
 * started at Magnetic cells found by radius. The colored items are then paired with spots and
 * moved. Finally the current move is set to the activated index and the RenderMagneto phase is
 * entered.
 */
using System.Collections.Generic;

using Alsanor.Utils;

using strange.extensions.injector.api;

namespace Alsanor.Solvovio
{
	public class ActivateMagnetoCompanion : ActivateCompanion
	{
		[Inject]
		public ISettings settings
		{ get; set; }

		[Inject]
		public IEntityCache repo
		{ get; set; }

		[Inject]
		public ICurrentMove currentMove
		{ get; set; }

		[Inject]
		public MoveItemToSignal moveItemTo
		{ get; set; }

		[Inject]
		public IItemFactory itemFactory
		{ get; set; }

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem
		{ get; set; }

		public override void Execute()
		{
			if (!itemHelper.IsSwappable(activatedIndex))
				return;

			var colorId = GetColorId(activatedIndex);
			if (colorId == ColorId.None)
				return;

			MoveItems(colorId);

			currentMove.target = currentMove.origin = activatedIndex;

			ActivatedCompanion();
			phases.Enter(PhaseType.RenderMagneto);
		}

		private void MoveItems(ColorId colorId)
		{
			// Includes the activated item itself, since Execute already checked that it is
			// swappable and of this color.
			var magneticIndices = CollectMagneticIndices(colorId);
			var amount = magneticIndices.Count;
			var usableIndices = new List<int>();

			FindUsableIndices(amount, activatedIndex, usableIndices);

			if (usableIndices.Count < amount)
			{
				var overflow = GetOverflowNeighbors(amount, activatedIndex, usableIndices);
				while (usableIndices.Count < amount && overflow.Count > 0)
				{
					var nextIndex = overflow.Dequeue();
					if (!usableIndices.Contains(nextIndex))
						FindUsableIndices(amount, nextIndex, usableIndices);
				}
			}

			// Cells that already hold an item of this color are dropped from both lists, so those
			// items stay put. The activated index is always among them because it starts both
			// lists. Example: red items at 10 (activated), 12, 30 and 41, with spots 10, 11, 12
			// and 19, leave red 30 moving to 11 and red 41 moving to 19.
			RemoveUsableMagnetics(usableIndices, magneticIndices);

			// Pairs by position and is bounded by the spot count, so surplus colored items stay
			// where they are when spots run out.
			for (var i = 0; i < usableIndices.Count; i++)
			{
				MoveMagneticItem(magneticIndices[i], usableIndices[i]);
			}
		}

		private void RemoveUsableMagnetics(IList<int> usableIndices, IList<int> magneticIndices)
		{
			for (var i = usableIndices.Count - 1; i >= 0; i--)
			{
				var index = usableIndices[i];
				if (!magneticIndices.Contains(index))
					continue;

				magneticIndices.Remove(index);
				usableIndices.Remove(index);
			}
		}

		/// <summary>
		/// Adds the start index without checks, then adds swappable Magnetic neighbors
		/// breadth-first until the list reaches maxCount. With maxCount 1 only the start is added.
		/// </summary>
		private void FindUsableIndices(int maxCount, int startIndex, IList<int> usableIndices)
		{
			usableIndices.Add(startIndex);

			var neighbors = new Queue<int>();
			neighbors.Enqueue(startIndex);

			while (neighbors.Count > 0 && usableIndices.Count < maxCount)
			{
				var index = neighbors.Dequeue();
				var indices = board.GetNeighborIndices(index);
				foreach (var neighborIndex in indices)
				{
					if (!itemHelper.IsSwappable(neighborIndex) ||
						!IsMagnetic(neighborIndex) ||
						usableIndices.Contains(neighborIndex))
						continue;
					
					usableIndices.Add(neighborIndex);
					if (usableIndices.Count == maxCount)
						break;

					neighbors.Enqueue(neighborIndex);
				}
			}
		}

		/// <summary>
		/// Walks the neighbor groups for an unbounded radius in order, queuing unused swappable
		/// Magnetic cells and stopping once amount of them are queued.
		/// </summary>
		private Queue<int> GetOverflowNeighbors(int amount, int startIndex, IList<int> usableIndices)
		{
			var overflow = new Queue<int>();

			var neighborsList = board.GetNeighborIndicesInRadius(startIndex, int.MaxValue);

			for (var i = 0; i < neighborsList.Count; i++)
			{
				var indices = neighborsList[i];
				for (var j = 0; j < indices.Count; j++)
				{
					var index = indices[j];
					if (!itemHelper.IsSwappable(index) ||
						!IsMagnetic(index) ||
						usableIndices.Contains(index))
						continue;

					overflow.Enqueue(index);

					if (overflow.Count >= amount)
						return overflow;
				}
			}

			return overflow;
		}

		/// <summary>
		/// The item at the landing spot is removed with its view, and all its hitpoints (or 1
		/// without Hitpoints) are registered as lost. The colored item is then animated there, and
		/// its old cell gets a new empty item.
		/// </summary>
		private void MoveMagneticItem(int magneticIndex, int neighborIndex)
		{
			var neighbor = board.GetItemAt(LayerId.Items, neighborIndex);
			removeAndScoreItem.Dispatch(neighbor, new RemoveAndScoreItem.Options{removeView = true, spawnItem = false});

			if (neighbor.HasComponent(CId.Hitpoints))
			{
				var hitpoints = neighbor.GetComponent<Hitpoints>(CId.Hitpoints);
				neighbor.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost).amount = hitpoints.amount;
			}
			else
			{
				neighbor.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost).amount = 1;
			}

			neighbor.EnsureComponent(CId.PreventFlyUpOnce);
			var item = board.GetItemAt(LayerId.Items, magneticIndex);
			moveItemTo.Dispatch(new MoveItemData
			{
				duration = settings.view.magnetoCompanionAnimationDuration,
				item = item,
				targetIndex = neighborIndex,
				easing = Equations.CircEaseIn
			});

			var newItem = repo.CreateEntity();
			itemFactory.InitEmptyItem(newItem, magneticIndex, LayerId.Items);

			board.SetItemAt(LayerId.Items, newItem, magneticIndex);
		}

		private IList<int> CollectMagneticIndices(ColorId colorId)
		{
			var indices = new List<int>();
			for (var i = 0; i < board.count; i++)
			{
				if (!itemHelper.IsSwappable(i) || GetColorId(i) != colorId)
					continue;

				indices.Add(i);
			}

			return indices;
		}

		private bool IsMagnetic(int index)
		{
			var entity = board.GetItemAt(LayerId.Items, index);

			return entity.HasComponent(CId.Magnetic);
		}

		private ColorId GetColorId(int index)
		{
			var entity = board.GetItemAt(LayerId.Items, index);
			var colorId = ColorId.None;

			if (entity.HasComponent(CId.ItemColor))
				colorId = entity.GetComponent<ItemColor>(CId.ItemColor).id;

			return colorId;
		}
	}
}
