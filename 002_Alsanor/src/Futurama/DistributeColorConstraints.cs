/*
 * Supplies constraint predicates for a color-assignment search. Each check inspects the live board
 * through the injected helpers, not the partial assignment passed in. All except NoCombo pass
 * automatically until every variable has a color. RefreshCach must run before MinMatchScore so the
 * swappable-item count reflects the current board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class DistributeColorConstraints : IDistributeColorContraints
	{
		[Inject]
		public IFindCombosHelper findCombos { get; set; }
		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set; }
		[Inject]
		public IItemHelper itemHelper { get; set; }
		[Inject]
		public IBoard board { get; set; }

		/// <summary>
		/// Filled by CountSwappableColoredItems and read only for its count in MinMatchScore.
		/// </summary>
		private List<Entity> _swappableColorItems = new List<Entity>();

		public DistributeColorConstraints()
		{
		}

		public void RefreshCach()
		{
			CountSwappableColoredItems();
		}

		/// <summary>
		/// Signature shared by the checks below; each one returns true when the constraint holds.
		/// </summary>
		public delegate bool Constraint(DistributeColorConstraints.ContraintVO vo);

		public bool NoCombo(DistributeColorConstraints.ContraintVO vo)
		{
			List<Combo> combos = new List<Combo>();
			// Runs on every call, including partial assignments, and fails as soon as any combo
			// exists on the board.
			findCombos.Execute(combos, board.allIndices, true);
			return combos.Count == 0;
		}

		public bool OneSuperGemCombo(DistributeColorConstraints.ContraintVO vo)
		{
            // skip this check if not all squares have been determined yet
            if (vo.assignedVariables.Count < vo.csp.variables.Count)
            {
                return true;
            }

			List<Combo> combos = new List<Combo>();
			findCombos.Execute(combos, board.allIndices, true);
			int size = 0;
			foreach (var combo in combos)
			{
				size = Math.Max(combo.items.Count, size);
			}
			// Passes only if some combo has at least 5 items.
			return size > 4;
		}

		public bool MinMatchScore(DistributeColorConstraints.ContraintVO vo)
		{
            // skip this check if not all squares have been determined yet
            if (vo.assignedVariables.Count < vo.csp.variables.Count)
            {
                return true;
            }

			var itemCount = _swappableColorItems.Count;

			List<PossibleMove> possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);
			var score = PossibleMovesHelper.CalculateScore(findPossibleMoves.FilterUniquePossibleMoves (possibleMoves));
			// One unit of score is required per 12 swappable colored items, rounded up. For
			// example, 30 items give ceil(2.5) = 3. With 0 items the target is 0, so any score
			// passes.
			var targetScore = (int)Math.Ceiling(itemCount / 12f);

			return score >= targetScore;
		}

		public bool SingleMatch(DistributeColorConstraints.ContraintVO vo)
		{
            // skip this check if not all squares have been determined yet
            if (vo.assignedVariables.Count < vo.csp.variables.Count)
            {
                return true;
            }

			List<PossibleMove> possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, board.allIndices, true, true);
			// Passes when at least one possible move is found with these flags.
			return possibleMoves.Count >= 1;
		}

		private void CountSwappableColoredItems()
		{
			_swappableColorItems.Clear(); 
			itemHelper.IterateOverAllBoardItems((index, item) =>
			    {
			        // An item counts only if it has a color and its cell is swappable.
			        if (item.HasComponent(CId.ItemColor) && itemHelper.IsSwappable(index))
			        {
			            _swappableColorItems.Add(item);
			        }
			    });
		}

		/// <summary>
		/// Passed to every check: the variable just assigned, the assignments so far, and the
		/// search they belong to.
		/// </summary>
		public class ContraintVO
		{
			public Entity newVariable;
			public Dictionary<Entity, ColorId> assignedVariables;
			public DistributeColors.ColorItemCSP csp;
		}
	}
}
