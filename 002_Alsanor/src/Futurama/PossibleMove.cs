/*
 * Pairs a Move with the combos it yields; both start non-null, so callers can append combos at
 * once.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class PossibleMove
    {
        public PossibleMove()
        {
            resultingCombos = new List<Combo>();
            move = new Move();
        }

        public Move move { get; set; }
        public IList<Combo> resultingCombos { get; set; }
    }
}
