/*
 * Switches the game phases to Scoring.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class EnterScoring : EnterPhase
    {
        public override void Execute()
        {
            Enter(PhaseType.Scoring);
        }
    }
}
