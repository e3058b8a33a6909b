/*
 * Scores a list of possible moves: a move adds 2 if its longest combo has more than four items,
 * otherwise 1.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public static class PossibleMovesHelper
	{
		public static int CalculateScore (this List<PossibleMove> possibleMoves)
		{
			var score = 0;

			foreach(var m in possibleMoves)
			{
				var maxLength = FindMaxComboLength(m);
				// Longest combos of 3, 5 and 4 give 1+2+1 = 4; an empty list gives 0.
				if(maxLength > 4)
				{
					score += 2;
				}
				else
				{
					score += 1; 
				}
			}

			return score; 
		}

		static int FindMaxComboLength(PossibleMove move)
		{
			// A move with no combos yields 0 here and still earns 1 point.
			var maxLength = 0; 
			foreach(var c in move.resultingCombos)
			{
				if(c.items.Count > maxLength)
					maxLength = c.items.Count; 
			}

			return maxLength; 
		}
	}
}
