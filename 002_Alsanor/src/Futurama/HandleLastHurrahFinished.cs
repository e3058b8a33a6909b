using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// as soon as the LAST HURRAH is executed we store the current score
    /// and ready the screen.
    /// LAST HAURRAH FINISHED
    /// 1. we HIDE the BOARD
    /// 2. submit the match end with the SCORE
    /// 3. after a delay decide what to do after the match
    /// </summary>
    public class HandleLastHurrahFinished : HandleScreenFlow
    {
        [Inject] public IScore score { get; set; }
        [Inject] public HandleMatchEndSignal handleMatchEnd { get; set; }
        [Inject] public HanldePostMatchModalAndComicSignal decideWhatToDoAfterLastHurrah { get; set; }
        [Inject] public HideBoardSignal hideBoard { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public ISettings settings { get; set; }

        /// <summary>
        /// Runs when the bonus sequence ends and the level counts as won.
        /// </summary>
        public override void Execute()
        {
            Log.Info(" ____ LAST HURRAH SCORE: " + score.amount);

            // The phase is switched to Winning before the board hides and the result is submitted.
            phases.Enter(PhaseType.Winning);

            hideBoard.Dispatch(true);

            // The result is always Won here, with the score that includes all bonus points.
            handleMatchEnd.Dispatch(LastRoundStatistics.Result.Won, score.amount);

            // delay next phase until the timings are in sync with animations
			delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration, decideWhatToDoAfterLastHurrah.Dispatch);
		}
    }
}
