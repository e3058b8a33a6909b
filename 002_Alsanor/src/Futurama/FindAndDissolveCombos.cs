/*
 * Runs one settling step after a move or special action and picks what happens next. Combos found
 * anywhere on the board take priority and are processed as a cascade. Otherwise activated items,
 * dropping items, or the alwaysHandleItems flag send play to item handling. Only a board with none
 * of these runs the post-move actions: Nibblonian movement, climbing and warp fields on a user
 * turn, and droppable spawning. Their outcome decides between entering a post-move phase and
 * dispatching the phase 4 handler.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class FindAndDissolveCombos : Command
    {
        [Inject]
        public bool alwaysHandleItems { get; set; }

        [Inject]
        public HandleDroppingSignal handleDropping { get; set; }

        [Inject]
        public FindCombosSignal findCombos { get; set; }

        [Inject]
        public FindActivatedSignal findActivated { get; set; }

        [Inject]
        public ProcessCombosSignal processCombos { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ICommandQueue commandQueue { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public RecycleSystem recycler { get; set; }

        [Inject]
        public EnterHandleItemsSignal enterHandleItems { get; set; }

        [Inject]
        public HandleClimbingSignal handleClimbing { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public EnsureMinDroppableCountSignal ensureMinDroppableCount { get; set; }

        [Inject]
        public MoveNibblonianSystem moveNibblonianSystem { get; set; }

        [Inject]
        public HandleWarpFieldSignal handleWarpField { get; set; }

        [Inject]
        public AddScoreTextsSignal addScoreTexts { get; set; }

        [Inject]
        public HandlePostMovePhase4Signal handlePostMovePhase4 { get; set; }

        public override void Execute()
        {
            //remove all entities marked for deletion
            recycler.Execute();

            //evaluate combos after any move and after all kind of special power actions
            IList<Combo> combos = new List<Combo>();
            // quitEarly is false, so all combos are collected for processing.
            findCombos.Dispatch(combos, board.allIndices, false);

            var activatedItems = new List<Entity>();
            findActivated.Dispatch(activatedItems);

            var dropping = new List<Entity>();
            // Activated and dropping items are gathered on every pass, even when combos win the
            // branch below.
            handleDropping.Dispatch(dropping);

            if (combos.Count > 0)
            {
                // Each pass that finds combos counts as one cascade.
                lastRoundStatistics.amountCascades++;
                processCombos.Dispatch(combos, false);
            }
            else if (activatedItems.Count > 0 || dropping.Count > 0 || alwaysHandleItems)
            {
                enterHandleItems.Dispatch();
            }
            else
            {
                // The flag is read before Execute runs, so it reflects the system's state going
                // into this step.
                bool anyNibblonianMoved = !moveNibblonianSystem.isEmpty;
                moveNibblonianSystem.Execute();

                ReturnValue<bool> didClimb = new ReturnValue<bool>();
                didClimb.value = false;
                // Climbing and warp fields are only checked on the user's turn. For other player
                // types their flags stay false.
                if(round.currentPlayerType == PlayerTypeId.User)
                    handleClimbing.Dispatch(didClimb);

                ReturnValue<bool> didWarp = new ReturnValue<bool>();
                didWarp.value = false;
                if (round.currentPlayerType == PlayerTypeId.User)
                    handleWarpField.Dispatch(didWarp);

                ReturnValue<bool> didSpawn = new ReturnValue<bool>();
                didSpawn.value = false;
                ensureMinDroppableCount.Dispatch(didSpawn);

                // The first quiet pass of a round always counts as applied, because
                // executedPostMoveActions is still false. For example, the first quiet pass enters
                // PostMoveActions1. A later quiet pass with a warp enters PostMoveActions2. A
                // quiet pass where nothing changed dispatches the phase 4 handler.
                bool anyPostMoveApplied = didSpawn.value || didClimb.value 
                    || anyNibblonianMoved || didWarp.value || !round.executedPostMoveActions;
                if (anyPostMoveApplied)
                {
                    addScoreTexts.Dispatch();
                    if (!round.executedPostMoveActions)
                    {
                        round.executedPostMoveActions = true;
                        phases.Enter(PhaseType.PostMoveActions1);
                    }
                    else
                    {
                        phases.Enter(PhaseType.PostMoveActions2);
                    }
                }
                else
                {
                    handlePostMovePhase4.Dispatch();
                }
            }
        }
    }
}
