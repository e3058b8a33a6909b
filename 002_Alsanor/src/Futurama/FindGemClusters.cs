/*
 * Groups board cells into connected clusters with a breadth-first flood fill over neighbor
 * indices, and appends each cluster to the injected gemClusters list. ShouldUseItem decides which
 * cells qualify, and the Options flags widen or narrow its tests. Each cluster records its member
 * indices and counts its links to qualifying unchecked neighbors. GetUncheckedNeighbors also adds
 * settings-weighted extra connections for adjacent cells that don't qualify but carry a color or
 * are swappable. The shared checkedIndices list keeps each index in at most one cluster.
 */
using Entitas;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class FindGemClusters : Command
	{
		[Inject] public List<GemCluster> gemClusters { get; set; }
		[Inject] public Options options { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public IItemHelper itemHelper { get; set; }
		[Inject] public ISettings settings { get; set; }

		/// <summary>
		/// The flags combine bitwise, so IgnoreEmpties | UseDroppables is 5, and each private
		/// property below tests only its own bit.
		/// </summary>
		[Flags]
		public enum Options
		{
			None = 0,
			/// <summary>
			/// When this bit is clear, empty cells whose field layer is not spawning also join
			/// clusters.
			/// </summary>
			IgnoreEmpties = 1 << 0,
			UseAllHitableItems = 1 << 1,
			UseDroppables = 1 << 2,
			UseCreatorFields = 1 << 3
		}

		private bool _ignoreEmpties {
			get { return (options & Options.IgnoreEmpties) == Options.IgnoreEmpties; }
		}

		private bool _useAllHitableItems {
			get { return (options & Options.UseAllHitableItems) == Options.UseAllHitableItems; }
		}

		private bool _useDroppables {
			get { return (options & Options.UseDroppables) == Options.UseDroppables; }
		}

		private bool _useCreatorFields {
			get { return (options & Options.UseCreatorFields) == Options.UseCreatorFields; }
		}

		public override void Execute()
		{
			// Holds every visited index, both cluster members and rejected cells, so later
			// Contains checks skip them; each check is a linear scan.
			List<int> checkedIndices = new List<int>();
			Queue<int> indicesToCheck = new Queue<int>();

			for (int i = 0; i < board.count; i++) {
				if (checkedIndices.Contains(i)) {
					continue;
				}

				var item = board.GetItemAt(LayerId.Items, i);

				if (ShouldUseItem(item, i)) {
					var gemCluster = new GemCluster();
					// The cluster is added to gemClusters before it is filled, so members appended
					// below land in the listed object.
					indicesToCheck.Enqueue(i);
					gemClusters.Add(gemCluster);

					while (indicesToCheck.Count > 0) {
						int currentIndex = indicesToCheck.Dequeue();

						// An index can be queued twice when two members both see it as unchecked
						// before it is dequeued; this skip keeps it from joining the cluster
						// twice.
						if (checkedIndices.Contains(currentIndex)) {
							continue;
						}

						var neighborIndices = GetUncheckedNeighbors(currentIndex, checkedIndices, gemCluster);

						gemCluster.memberIndices.Add(currentIndex);
						// Each link is counted once, by whichever endpoint is dequeued first: for
						// three mutually adjacent cells, A counts B and C (2), then B counts C
						// (1), and C counts nothing, giving 3.
						gemCluster.amountConnections += neighborIndices.Count;
						checkedIndices.Add(currentIndex);

						for (int j = 0, count = neighborIndices.Count; j < count; j++) {
							int index = neighborIndices[j];
							indicesToCheck.Enqueue(index);
						}
					}
				} else {
					// Rejected cells are marked checked so the outer loop and neighbor scans never
					// test them again.
					checkedIndices.Add(i);
				}
			}
		}

		private bool ShouldUseItem(Entitas.Entity item, int index)
		{
			// A cell qualifies if any one test holds; the last three tests run only when their
			// option bit is set.
			return
				IsUnblockedGem(item, index) ||
				(!_ignoreEmpties && IsEmpty(item, index)) ||
				(_useAllHitableItems && (item.HasComponent(CId.Hitpoints) || item.HasComponent(CId.Wheel))) ||
				(_useDroppables && item.HasComponent(CId.Droppable)) ||
				(_useCreatorFields && IsCreator(item, index));
		}

		private bool IsEmpty(Entitas.Entity item, int index)
		{
			var isEmpty = item.HasComponent(CId.Empty);

			if (isEmpty) {
				var fieldItem = board.GetItemAt(LayerId.Fields, index);
				// An empty item counts only if the field layer at that index is absent or not
				// spawning.
				isEmpty &= fieldItem == null || !fieldItem.HasComponent(CId.Spawning);
			}

			return isEmpty;
		}

		private bool IsUnblockedGem(Entitas.Entity item, int index)
		{
			// Either a color or AlwaysSwappable makes the item a candidate, but itemHelper must
			// also report the index as swappable.
			var isSelectable = item.HasComponent(CId.ItemColor);
			isSelectable |= item.HasComponent(CId.AlwaysSwappable);
			isSelectable &= itemHelper.IsSwappable(index);
			return isSelectable;
		}

		private bool IsCreator(Entitas.Entity item, int index)
		{
			var fieldItem = board.GetItemAt(LayerId.Fields, index);
			return fieldItem != null && fieldItem.HasComponent(CId.Creator);
		}

		private List<int> GetUncheckedNeighbors(int index, List<int> checkedIndices, GemCluster gemCluster)
		{
			var uncheckedNeighbors = new List<int>();
			var neighborIndices = board.GetNeighborIndices(index);

			for (int j = 0, count = neighborIndices.Count; j < count; j++) {
				int? neighborIndex = neighborIndices[j];
				var item = board.GetItemAt(LayerId.Items, neighborIndex.Value);

				if (ShouldUseItem(item, neighborIndex.Value)) {
					if (!checkedIndices.Contains(neighborIndex.Value)) {
						uncheckedNeighbors.Add(neighborIndex.Value);
					}
				} else if (item.HasComponent(CId.ItemColor)) {
					gemCluster.amountExtraConnections += settings.acsWeightMatchable;
				} else if (itemHelper.IsSwappable(neighborIndex.Value)) {
					gemCluster.amountExtraConnections += settings.acsWeightSwappable;
				}
			}

			return uncheckedNeighbors;
		}
	}
}
