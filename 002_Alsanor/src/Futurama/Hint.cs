/*
 * Holds the suggested moves, the hinted entities and the position of the hinted move, starting
 * with empty lists.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class Hint : IHint
    {
        public Hint()
        {
            suggestedMoves = new List<PossibleMove>();
            hintedItems = new List<Entitas.Entity>();
        }

        public IList<PossibleMove> suggestedMoves { get; set; }

        public IList<Entitas.Entity> hintedItems { get; set; }

        public int currentHintedMoveIndex { get; set; }
    }
}
