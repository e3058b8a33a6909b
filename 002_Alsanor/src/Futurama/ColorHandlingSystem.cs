/*
 * Shared base for the color-triggered systems. It hits an item and every layer at its cell, reads
 * the activated color, and gives a delay component to all non-empty items at a set of indices. It
 * also holds a sort of indices by board distance from index 0.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public abstract class ColorHandlingSystem : FuturamaSystem
	{
		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public HitItemSignal hitItem { get; set; }

		protected void HitItem(Entity item)
		{
			// The item is hit first, then every layer at its board index; both need the
			// BoardPosition component.
			hitItem.Dispatch(item, true);

			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			hitAllLayers.Dispatch(index, false);
		}

		protected ColorId GetColorId(Entity item)
		{
			// Requires an Activated component; the color lives there, not on the item itself.
			return item.GetComponent<Activated>(CId.Activated).color;
		}

		/// <summary>
		/// Each non-Empty item at every listed index gets the Delay component under delayComponent,
		/// and its delay is overwritten. For indices [3, 7] and a delay of 0.2, all such items at 3
		/// and 7 end with 0.2. The delay is returned unchanged.
		/// </summary>
		protected float AddAnimationDelay(List<int> affectedIndices, float delay, int delayComponent)
		{
			for (int i = 0, l = affectedIndices.Count; i < l; i++)
			{
				int index = affectedIndices[i];
				var affectedItems = board.GetItemsAt(index);
				for (int j = 0; j < affectedItems.Count; j++)
				{
					Entity affectedItem = affectedItems[j];
					if (affectedItem.HasComponent(CId.Empty))
					{
						continue;
					}

					Delay componentDelay = affectedItem.EnsureComponent<Delay>(delayComponent);
					componentDelay.delay = delay;
				}
			}

			return delay;
		}

		class IndexDistance{
			public int index;
			public float distance;
		}

		/// <summary>
		/// Reorders the list in place by ascending board.GetDistance from index 0 and returns the
		/// same list. List.Sort is not stable, so indices at equal distance may come out in any
		/// order.
		/// </summary>
		private List<int> SortIndices(List<int> indices) {
			var distList = new List<IndexDistance>();

			for (int i = 0, l = indices.Count; i < l; i++) {
				int pos = indices[i];
				var indexDist = new IndexDistance() {
					index = pos,
					distance = board.GetDistance(0, pos)
				};
				distList.Add(indexDist);
			}

			distList.Sort((a, b) => {
				return a.distance.CompareTo(b.distance);
			});

			for( int i = 0; i < distList.Count; i++){
				IndexDistance dist = distList[i];
				indices[i] = dist.index;
			}

			return indices;
		}
		protected ColorHandlingSystem() {}
	}
}
