/*
 * Raises the move limit and, if the player now has moves left, resumes the round. A companion left
 * in the lose state is restored, and either input is scheduled after the pause or the next move is
 * prepared directly. The move UI is refreshed in every case.
 */
using strange.extensions.command.impl;
using strange.extensions.implicitBind.api;
using strange.extensions.injector.api;
using Alsanor.Foundation.Flow.impl;
using Alsanor.Service;
using Alsanor.Unity;
using Alsanor.Unity.Attributes;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class AddMoves : Command
    {
        [Inject]
        public int movesAmount {get; set;}

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public PrepareNextMoveSignal prepareNextMove { get; set; }

        [Inject]
        public UpdateMovesUISignal updateMoveUI { get; set; }

        [Inject]
        public IViralSpread viralSpread { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public CompanionUpdatedSignal companionUpdated { get; set; }

        public override void Execute()
        {
            // Example: with 20 of 20 moves used, adding 5 raises the limit to 25, so the check
            // below passes. Adding 0 leaves the round as it was.
            round.maxMoves += movesAmount;
            if (round.moves < round.maxMoves)
            {
                round.gameMode = GameMode.Running;
                // A companion in the lose state returns to Ready if charged, otherwise Charging.
                if (companion.state == CompanionState.Lose)
                {
                    companion.state = companion.chargeLevel < 1
                                          ? CompanionState.Charging : CompanionState.Ready;
                    companionUpdated.Dispatch();
                }
                // When the game is paused, only the phase to return to is set; otherwise spreading
                // is stopped and the next move is prepared immediately.
                if (phases.currentType == PhaseType.Pausing)
                {
                    round.pausedPhase = PhaseType.ReceivingInput;
                }
                else
                {
                    viralSpread.isSpreading = false;
                    prepareNextMove.Dispatch();
                }
            }
            // Dispatched even when the new limit still leaves no moves.
            updateMoveUI.Dispatch(0);
        }
    }
}
