/*
 * Handles a lost round asynchronously. It keeps the command retained, logs the loss, sends a
 * tracking event, stores the reason for the UI, deducts pregame boosts and tells the companion
 * about the loss. The current phase is stopped, and after a delay the game switches to the losing
 * phase with a screen chosen from the reason, then releases the command. A loss because no move is
 * possible also ends the match immediately and hides the board without animation. That case waits
 * for the board-hide duration instead of the usual 0.5 s.
 */
using strange.extensions.command.impl;
using strange.extensions.implicitBind.api;
using strange.extensions.injector.api;
using Alsanor.Foundation.Flow.impl;
using Alsanor.Service;
using Alsanor.Unity;
using Alsanor.Unity.Attributes;
using Alsanor.Utils;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class HandleLoss : HandleScreenFlow
    {
        [Inject]
        public LossReasonId lossReason { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public HandleMatchEndSignal handleMatchEnd { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public DeductPregameBoostsSignal deductPregameBoosts { get; set; }

        [Inject]
        public HideBoardSignal hideBoard { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public IGamePhases gamePhases { get; set; }

        /// <summary>
        /// Kept as a field because the delayed callback reads it after Execute has returned.
        /// </summary>
        private string screenId;

        public override void Execute()
        {
            // Keeps this command alive until Release in SwitchToLoseingPhase, which runs from the
            // delayed callback.
            Retain();
            Log.Info("LOST ROUND " + lossReason + " [" + level.name + "]");
            Dictionary<string, string> toTrack = new Dictionary<string, string>();
            toTrack.Add("name", "Lost");
            toTrack.Add("reason", lossReason.ToString());
            toTrack.Add("level", levelDataProvider.currentLevelProgress.ToInt().ToString());
            PlaytestCloud.TrackEvent(toTrack);

            uiState.lost.lossReason = lossReason;
            deductPregameBoosts.Dispatch();
            companion.LevelLose();
            screenId = GetScreenId(lossReason);
            float delay = 0.5f;
            if (lossReason == LossReasonId.NoMovePossible)
            {
                // Only this reason ends the match here.
                handleMatchEnd.Dispatch(LastRoundStatistics.Result.Lost, -1);
                bool animatedHide = false;
                hideBoard.Dispatch(animatedHide);
                delay = settings.view.lastHurrahBoardHidePhaseDuration;
            }

            // Stopped before the delay, so the old phase is no longer running while the game waits
            // to switch.
            gamePhases.currentPhase.Stop();

            delayedExecution.Dispatch(delay, () =>
            {
                SwitchToLoseingPhase();
            });
        }

        private void SwitchToLoseingPhase()
        {
            SwitchToPhase(PhaseType.Losing, GAME_SCREEN_ID, screenId);
            Release();
        }

        /// <summary>
        /// NoMovePossible and any unlisted reason both map to "Quit".
        /// </summary>
        private string GetScreenId(LossReasonId lossReason)
        {
            switch (lossReason)
            {
                case LossReasonId.OutOfMoves:
                    return "Lost";
                case LossReasonId.ClimberReachedTop:
                    return "LostClimber";
                case LossReasonId.NoMovePossible:
                    return "Quit";
                case LossReasonId.OutOfHitpoints:
                    return "LostHealth";
                default:
                    return "Quit";
            }
        }
    }
}
