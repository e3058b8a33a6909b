/*
 * Undoes a pause by returning to the phase that PauseGame saved and restoring a hint that was
 * showing. It decrements the pause counter, clamping it at zero. Leaving BuyBoost goes straight to
 * ReceivingInput and leaves the counter unchanged.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class ResumeGame : Command
    {

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IGamePhases gamePhases { get; set; }

        [Inject]
        public PrepareHintSignal prepareHint { get; set; }

        public override void Execute()
        {
            if (gamePhases.currentType == PhaseType.BuyBoost)
            {
                gamePhases.Enter(PhaseType.ReceivingInput);
                return;
            }

            if (gamePhases.currentType == PhaseType.Pausing)
            {
                gamePhases.Enter(round.pausedPhase);
                if (round.pausedHint)
                {
                    round.pausedHint = false;
                    prepareHint.Dispatch();
                }
            }
            else if(round.pauseCounter == 0)
            {
                Log.Warning("RESUME: ATTEMPTING TO RESUME FROM INVALID STATE", gamePhases.currentType.ToString());
            }

            round.pauseCounter = round.pauseCounter <= 0 ? 0 : round.pauseCounter - 1;
        }
    }
}
