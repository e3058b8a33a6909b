/*
 * Hint state: the suggested moves, the hinted entities and the index of the current hinted move.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IHint
	{
		IList<PossibleMove> suggestedMoves { get; set; }
		IList<Entitas.Entity> hintedItems { get; set; }
		int currentHintedMoveIndex { get; set;}
	}
}
