/*
 * Resets per-move round state when the player swaps and counts the move. It then runs the
 * post-swap steps: hint reset, moves UI update, dropping, companion post-swap handling, and the
 * reload and spider cleanup systems. Those two systems are executed directly rather than through
 * signals.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
    public class InitMove : Command
    {
        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        [Inject]
        public UpdateMovesUISignal updateMovesUI { get; set; }

        [Inject]
        public HandleDroppingSignal handleDropping { get; set; }

        [Inject]
        public PostSwapCompanionSignal postSwapCompanion { get; set; }

        [Inject]
        public ReloadAfterSwapSystem reloadAfterSwap { get; set; }

        [Inject]
        public SpiderCleanupSystem spiderCleanupSystem { get; set; }

        [Inject]
        public DeductPregameBoostsSignal deductPregameBoosts { get; set; }

        [Inject]
        public IRateUsStatistics rateUsStatistics { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        public override void Execute()
        {
            round.illegalMoves = 0;
            round.lastActionType = LastActionType.Swap;
            // Saves the companion state from before this move. PrepareNextMove compares the two
            // states to tell whether this move made the companion Ready.
            companion.previousState = companion.state;
            // The flag is cleared on each swap; StartGame sets it for the starting board.
            round.executedPostMoveActions = false;

            // Moves are counted only in Running mode, so a swap made while the round is still Init
            // does not change the counters.
            if (round.gameMode == GameMode.Running)
            {
                bool isNewGame = false;
                // When round.moves is still 0, this swap is the round's first counted move. The
                // level is marked started, the session round counter rises, and pregame boosts are
                // deducted.
                if (round.moves == 0 && !isNewGame)
                {
                    user.didStartLevel = true;
                    rateUsStatistics.roundsInCurrentSession++;
                    deductPregameBoosts.Dispatch();
                }
                round.moves++;
                lastRoundStatistics.moves++;
            }
            resetHint.Dispatch();
            updateMovesUI.Dispatch(0f);

            // The list starts empty and is passed to the dropping handler.
            var entities = new List<Entitas.Entity>();
            handleDropping.Dispatch(entities);
            postSwapCompanion.Dispatch();
            reloadAfterSwap.Execute();
            spiderCleanupSystem.Execute();
        }
    }
}
