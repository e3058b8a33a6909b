/*
 * Execute takes a move list, indices and flags, with checkAlwaysSwappable defaulting to true;
 * FilterUniquePossibleMoves returns a list of moves.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IFindPossibleMovesHelper
	{
		void Execute(IList<PossibleMove> possibleMoves, IList<int> indices, bool quitEarly, bool checkAlwaysSwappable = true);
		List<PossibleMove> FilterUniquePossibleMoves (List<PossibleMove> possibleMoves);
	}
}
