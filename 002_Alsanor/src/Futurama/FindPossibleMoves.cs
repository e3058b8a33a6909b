/*
 * Finds swaps between adjacent swappable cells that would produce combos, and can reduce the found
 * moves to distinct ones. The FindPossibleMoves command only forwards its injected arguments to
 * the helper. The helper's Execute swaps each candidate pair on the board, runs findCombos on the
 * two swapped indices, then swaps back, so the board ends as it started. An always-swappable
 * origin is recorded directly as a two-item combo. FilterUniquePossibleMoves rebuilds each move's
 * pre-swap index set and keeps one move per group of equal sets.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class FindPossibleMoves : Command
	{
		[Inject] public IList<PossibleMove> possibleMoves { get; set; }
		[Inject] public IList<int> indices { get; set; }
		[Inject] public bool quitEarly { get; set; }
		[Inject] public IFindPossibleMovesHelper findPossibleMoves { get; set; }

		public override void Execute()
		{
			findPossibleMoves.Execute(possibleMoves, indices, quitEarly);
		}
	}

	public class FindPossibleMovesHelper : IFindPossibleMovesHelper
	{
		[Inject] public IBoard board { get; set; }
		[Inject] public IFindCombosHelper findCombos { get; set; }
		[Inject] public IItemHelper itemHelper { get; set; }

		/// <summary>
		/// A scratch list that is cleared and refilled with the two swapped indices before each
		/// findCombos call.
		/// </summary>
		private IList<int> _indices = new List<int>();

		public void Execute(IList<PossibleMove> possibleMoves, IList<int> indices, bool quitEarly, bool checkAlwaysSwappable = true)
		{
			_indices.Clear();

			for (int i = 0; i < indices.Count; i++) {
				int index = indices[i];

				if (!itemHelper.IsSwappable(index)) {
					continue;
				}

				var itemA = board.GetItemAt(LayerId.Items, index);
				var neighbors = board.GetNeighborIndices(index);
				var alwaysSwappable = itemA.HasComponent(CId.AlwaysSwappable);

				for (int j = 0; j < neighbors.Count; j++) {
					int? neighborIndex = neighbors[j];

					// Unless the origin is always-swappable, a pair is tried only from its lower
					// index, so cells 4 and 5 are tested once, from 4; always-swappable origins
					// try every swappable neighbor.
					if (!alwaysSwappable && neighborIndex <= index || !itemHelper.IsSwappable(neighborIndex.Value)) {
						continue;
					}

					var itemB = board.GetItemAt(LayerId.Items, neighborIndex.Value);

					// When checkAlwaysSwappable is false, always-swappable items go through the
					// normal swap-and-test path below.
					if (checkAlwaysSwappable && alwaysSwappable) {
						var combo = new Combo();
						combo.items.Add(index);
						combo.items.Add(neighborIndex.Value);
						var move = new PossibleMove();
						move.resultingCombos.Add(combo);
						move.move.origin = index;
						move.move.target = neighborIndex.Value;
						possibleMoves.Add(move);
					} else if (!HaveSameColor(itemA, itemB)) {
						board.SwapItems(LayerId.Items, index, neighborIndex.Value);
						_indices.Clear();
						_indices.Add(index);
						_indices.Add(neighborIndex.Value);

						var combos = new List<Combo>();
						findCombos.Execute(combos, _indices, quitEarly);

						// Swapping back restores the board before the next candidate is tested.
						board.SwapItems(LayerId.Items, neighborIndex.Value, index);

						if (combos.Count > 0) {
							var move = new PossibleMove();
							move.resultingCombos = combos;
							move.move.origin = index;
							move.move.target = neighborIndex.Value;
							possibleMoves.Add(move);
						}
					}

					// With quitEarly set, the method returns as soon as any move exists, checked
					// after each neighbor.
					if (quitEarly && possibleMoves.Count > 0) {
						return;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the first move of each group whose pre-move index sets are equal as multisets. The
		/// inner loop also visits i itself, so the current move is marked as processed, and later
		/// duplicates are skipped.
		/// </summary>
		public List<PossibleMove> FilterUniquePossibleMoves(List<PossibleMove> possibleMoves)
		{
			var uniquePossibleMoves = new List<PossibleMove>();
			var allPremoveIndices = new List<List<int>>();

			foreach (var possibleMove in possibleMoves) {
				var premoveIndicies = GetPremoveIndicies(possibleMove);
				allPremoveIndices.Add(premoveIndicies);
			}

			var alreadyProcessedIndices = new List<int>();

			for (int i = 0, count = allPremoveIndices.Count; i < count; i++) {
				if (alreadyProcessedIndices.Contains(i)) {
					continue;
				}

				uniquePossibleMoves.Add(possibleMoves[i]);
				List<int> currentPremoveIndices = allPremoveIndices[i];

				for (int j = 0; j < count; j++) {
					List<int> possibleMoveIndices = allPremoveIndices[j];

					if (ScrambledEquals(currentPremoveIndices, possibleMoveIndices)) {
						alreadyProcessedIndices.Add(j);
					}
				}
			}

			return uniquePossibleMoves;
		}

		private bool HaveSameColor(Entitas.Entity itemA, Entitas.Entity itemB)
		{
			bool haveSameColor = false;

			if (itemA.HasComponent(CId.ItemColor)) {
				var itemColorA = itemA.GetComponent<ItemColor>(CId.ItemColor);

				if (itemB.HasComponent(CId.ItemColor)) {
					var itemColorB = itemB.GetComponent<ItemColor>(CId.ItemColor);
					haveSameColor = itemColorA.id == itemColorB.id;
				}
			}

			return haveSameColor;
		}

		/// <summary>
		/// Maps each combo back to board positions before the swap, exchanging origin and target:
		/// with origin 4 and target 5, combo {5,6,7} becomes {4,6,7}. A two-item combo adds only
		/// the origin and counts as a swap.
		/// </summary>
		private List<int> GetPremoveIndicies(PossibleMove possibleMove)
		{
			var premoveIndicies = new List<int>();
			int amountSwaps = 0;

			foreach (var combo in possibleMove.resultingCombos) {
				if (combo.items.Count == 2) {
					premoveIndicies.Add(possibleMove.move.origin);
					amountSwaps++;
				} else {
					foreach (int index in combo.items) {
						if (possibleMove.move.origin == index) {
							premoveIndicies.Add(possibleMove.move.target);
						} else if (possibleMove.move.target == index) {
							premoveIndicies.Add(possibleMove.move.origin);
						} else {
							premoveIndicies.Add(index);
						}
					}
				}
			}

			// If any combo has other than two items, the set is grown with connected gems of the
			// same color.
			if (amountSwaps != possibleMove.resultingCombos.Count) {
				AddAdjecentGemsWithSameColor(premoveIndicies);
			}

			return premoveIndicies;
		}

		/// <summary>
		/// Does a depth-first flood fill with a Stack despite the variable's name, and adds each
		/// neighbor whose color matches and that is not yet listed. Colors are read from the
		/// current board.
		/// </summary>
		private void AddAdjecentGemsWithSameColor(List<int> premoveIndicies)
		{
			var queue = new Stack<int>(premoveIndicies);

			while (queue.Count > 0) {
				int index = queue.Pop();
				var gemA = board.GetItemAt(LayerId.Items, index);
				var colorA = gemA.GetComponent<ItemColor>(CId.ItemColor).id;

				foreach (var adjacentIndex in board.GetNeighborIndices(index)) {
					var gemB = board.GetItemAt(LayerId.Items, adjacentIndex);
					if (gemB.HasComponent(CId.ItemColor)) {
						var colorB = gemB.GetComponent<ItemColor>(CId.ItemColor).id;
						if (colorA == colorB && !premoveIndicies.Contains(adjacentIndex)) {
							premoveIndicies.Add(adjacentIndex);
							queue.Push(adjacentIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares the two sequences as multisets: list1's counts go up and list2's come down, and
		/// any unknown key or nonzero remainder gives false, so {1,2,2} equals {2,1,2} but not
		/// {1,2}.
		/// </summary>
		public static bool ScrambledEquals<T>(IEnumerable<T> list1, IEnumerable<T> list2)
		{
			var cnt = new Dictionary<T, int>();

			foreach (T s in list1) {
				if (cnt.ContainsKey(s)) {
					cnt[s]++;
				} else {
					cnt.Add(s, 1);
				}
			}

			foreach (T s in list2) {
				if (cnt.ContainsKey(s)) {
					cnt[s]--;
				} else {
					return false;
				}
			}

			foreach (int c in cnt.Values) {
				if (c != 0) {
					return false;
				}
			}

			return true;
		}
	}
}
