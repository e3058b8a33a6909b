/*
 * Pauses the game by saving the current phase and whether a hint was showing, then entering
 * Pausing. It counts every pause request so nested pauses can be undone one by one.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class PauseGame : Command
    {

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IHint hint { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        public override void Execute()
        {

            // A repeated pause keeps the first saved phase and hint flag; only the counter rises.
            // ResumeGame decrements the counter and restores the saved phase.
            if (phases.currentType != PhaseType.Pausing)
            {
                round.pausedPhase = phases.currentType;
                phases.Enter(PhaseType.Pausing);
                round.pausedHint = hint.suggestedMoves.Count > 0;
                if (hint.suggestedMoves.Count > 0)
                {
                    resetHint.Dispatch();
                }
            }

            round.pauseCounter++;
        }
    }
}
