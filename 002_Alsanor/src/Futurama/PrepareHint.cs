/*
 * Sets up the repeating move hint. Execute returns early if hinted items are already recorded or
 * hints are switched off. Otherwise it collects every possible move on the board, stores them
 * shuffled in IHint and starts a self-rescheduling callback through DelayedExecutionSignal. Each
 * tick animates one move's origin and target and advances a wrapping index, so the moves are shown
 * in turn until suggestedMoves is emptied, which ResetHint does.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class PrepareHint : Command
    {
        [Inject] public IBoard board { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public IHint hint { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public IFindPossibleMovesHelper findPossibleMoves { get; set; }
        [Inject] public IGamePhases phases { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public ITutorial tutorial { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }

        public override void Execute()
        {
            // Stops unless hintedItems is empty, logging a warning otherwise.
            if (!Log.AssertWarning(hint.hintedItems.Count == 0, "PREPARE HINT : CALLED WHEN ALREADY ACTIVE")) {
                return;
            }

            if (!round.showHint || !tutorial.showHints) {
                return;
            }

            IList<PossibleMove> possibleMoves = new List<PossibleMove>();
            findPossibleMoves.Execute(possibleMoves, board.allIndices, false);

            if (possibleMoves.Count == 0) {
                Log.Warning("PREPARE HINT : NO POSSIBLE MOVES FOUND");
                return;
            }

            // Only this new list is shuffled; the finder's list keeps its order.
            hint.suggestedMoves = new List<PossibleMove>(possibleMoves);
            hint.suggestedMoves.Shuffle();
            hint.currentHintedMoveIndex = 0;

            // The delegates below capture these locals, and the two delay values are read once
            // here, so a running chain keeps the delays it started with.
            IHint hint_ = hint;
            IBoard board_ = this.board;
            DelayedExecutionSignal delayedExecution_ = delayedExecution;
            float delay = settings.progressive.current.hintDelay;
            float initialDelay = settings.progressive.current.hintInitialDelay;
            TutorialStep step = tutorial.GetCurrentStep();
            if (step != null) {
                // A negative value in the tutorial step keeps the progressive settings value; zero
                // or more replaces it.
                initialDelay = step.initialHintDelay < 0 ? initialDelay : step.initialHintDelay;
                delay = step.hintDelay < 0 ? delay : step.hintDelay;
            }

            Action<int, float> playHintAnimation = (index, animationDelay) => {
                Entity item = board_.GetItemAt(LayerId.Items, index);
                ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
                ItemEvents.Event evt = new ItemEvents.Event { id = ItemEventId.Hint, delay = animationDelay }; 
                events.events.Add(evt);
                if (!hint_.hintedItems.Contains(item)) {
                    hint_.hintedItems.Add(item);
                }
            };

            // Declared as null first so the delegate can refer to itself and reschedule.
            Action showNextHint = null;
            showNextHint = delegate () {
                if (hint_.suggestedMoves.Count == 0) { return; }
                if (!Log.Assert(hint_.currentHintedMoveIndex < hint_.suggestedMoves.Count, "PREPARE HINT : CURRENT HINTED MOVES INDEX > SUGGESTED MOVES COUNT")) {
                    return;
                }

                PossibleMove possibleMove = hint_.suggestedMoves[hint_.currentHintedMoveIndex];
                playHintAnimation(possibleMove.move.origin, 0);
                // The target's Hint event starts 0.4 after the origin's.
                playHintAnimation(possibleMove.move.target, 0.4f);

                // Wraps around: with 3 moves the index runs 0, 1, 2, 0, 1 and so on.
                hint_.currentHintedMoveIndex = (hint_.currentHintedMoveIndex + 1) % hint_.suggestedMoves.Count;
                // The extra check becomes true once suggestedMoves is emptied. Even if the delayed
                // call still runs, showNextHint returns at once on an empty list, so clearing the
                // list ends the chain.
                delayedExecution_.Dispatch(delay, showNextHint, delegate {
                    return hint_.suggestedMoves.Count == 0;
                });
            };

            delayedExecution_.Dispatch(initialDelay, showNextHint, delegate {
                return hint_.suggestedMoves.Count == 0;
            });
        }
    }
}
