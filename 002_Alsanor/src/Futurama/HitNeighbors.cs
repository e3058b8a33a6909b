/*
 * Hits board cells next to a set of source indices and, in combo mode, also hits the wheel.
 * FindHittableNeighbors looks at the neighbors of every source cell that hits neighbors. It keeps
 * a cell only if some item on it is HittableByNeighbor and none blocks the hit: a
 * PreventNeighborHit item, or a VendingMachine in Rainbow mode. Each kept cell gets hitAllLayers
 * with the destroy flag. In Combo mode, the first source item with a color sends one HitWheelData
 * carrying that color, the combo indices and the neighbor indices.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HitNeighbors : Command
	{
		public enum Mode
		{
			Combo,
			Rainbow,
		}

		[Inject]
		public IList<int> items { get; set; }

		[Inject]
		public bool destroy { get; set; }

		[Inject]
		public Mode mode { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set; }

		[Inject]
		public HitWheelSignal hitWheel { get; set; }

		public override void Execute()
		{
			IList<int> neighborIndices = FindHittableNeighbors ();
			foreach(int ni in neighborIndices) {
				hitAllLayers.Dispatch (ni, destroy);
			}

			for(int i = 0; i < items.Count; i++) {
				Entity itemEntity = board.GetItemAt (LayerId.Items, items [i]);
				if(itemEntity.HasComponent (CId.ItemColor) && mode == Mode.Combo) {
					ItemColor colorItem = itemEntity.GetComponent<ItemColor> (CId.ItemColor);
					HitWheelData data = new HitWheelData ();
					data.comboIndices = items;
					data.neighborIndices = neighborIndices;
					data.hitColor = colorItem.id;
					hitWheel.Dispatch (data);
					break;
				}
			}
		}

		private IList<int> FindHittableNeighbors()
		{
			// Seeding the list with the sources keeps them from being hit as neighbors. It also
			// makes sure a cell next to several sources is considered only once.
			List<int> nonHittableNeighbors = new List<int>(items);
			List<int> hittableNeighbors = new List<int>();
			foreach(int item in items) {
				if(IsHittingNeighbors(item)) {
					IList<int> neighborIndices = board.GetNeighborIndices (item);
					foreach(int index in neighborIndices) {
						if(!nonHittableNeighbors.Contains(index)) {
							nonHittableNeighbors.Add (index);
							IList<Entity> nbrItems = board.GetItemsAt (index);
							bool add = false;
							foreach(Entity nbrItem in nbrItems) {
								// A blocker anywhere on the cell wins: add is reset to false even
								// if an earlier item had set it to true.
								if (nbrItem.HasComponent(CId.PreventNeighborHit) || (nbrItem.HasComponent(CId.VendingMachine) && mode == Mode.Rainbow)) {
									add = false;
									break;
								}
								if (nbrItem.HasComponent (CId.HittableByNeighbor)) {
									add = true;
								}
							}
							if(add) {
								hittableNeighbors.Add (index);
							}
						}
					}
				}
			}
			return hittableNeighbors;
		}

		/// <summary>
		/// Scans from the last item down to index 0, so the lowest-index item carrying either
		/// component decides. On a single item, NeighborHitting beats SwapBlocking, and an empty
		/// cell counts as hitting.
		/// </summary>
		private bool IsHittingNeighbors(int index)
		{
			var itemsIn = board.GetItemsAt (index);
			bool result = true;
			for (int i = itemsIn.Count - 1; i >= 0; i--) {
				Entity ie = itemsIn [i];
				if (ie.HasComponent (CId.SwapBlocking)) {
					result = false;
				}

				if (ie.HasComponent (CId.NeighborHitting)) {
					result = true;
				}
			}
			return result;
		}
	}
}
