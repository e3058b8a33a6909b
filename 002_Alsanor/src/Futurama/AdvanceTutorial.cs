/*
 * Advances the in-game tutorial by one step. First it reports funnel tracking for the step that is
 * still current, or for a level's first move when the level has no tutorial steps. It then moves
 * to the next step and either finishes the tutorial or sets that step up. Setting up a step
 * dispatches its view data, switches round hints, charges or recolors the companion, and may
 * trigger an automatic move. Finally the tutorial overlay layer is rebuilt from the step's item
 * grid, or cleared when no step remains.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Utils;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public class AdvanceTutorial : strange.extensions.command.impl.Command
    {
        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IEntityCache repo { get; set; }

        [Inject]
        public ShowTutorialStepSignal showTutorialStep { get; set; }

        [Inject]
        public TutorialFinishedSignal tutorialFinished { get; set; }

        [Inject]
        public ResetHintSignal resetHint { get; set; }

        [Inject]
        public TrackFunnelSignal trackFunnel { get; set; }

        [Inject]
        public ILevelDataProvider levelList { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public ExecuteTutorialMoveSignal executeTutorialMove { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUser user { get; set; }

        public override void Execute()
        {
            // Tracking has to run before IncrementStep, because it reports the step that was
            // current before this advance.
            TrackProgress();

            // Tracking still happens on an inactive or stepless tutorial; only the advance is
            // skipped.
            if (!tutorial.hasSteps || !tutorial.isActive)
            {
                return;
            }

            InitNextStep();
        }

        private void TrackProgress()
        {
            if (tutorial.hasSteps)
            {
                var tutorialStep = tutorial.GetCurrentStep();
                if (tutorialStep != null && tutorialStep.trackId > 0)
                {
                    trackFunnel.Dispatch(tutorialStep.trackId, tutorialStep.trackName);
                }
            }
            else if (round.moves == 1)
            {
                // Levels without steps report a fixed id per level, e.g. currentLevelIndex 2 gives
                // levelNo 3, id 3*20+5 = 65 and the name "level3_first_move".
                var levelNo = levelList.currentLevelIndex + 1;
                var trackingId = (levelNo * 20 + 5);
                var name = "level" + levelNo + "_first_move";
                trackFunnel.Dispatch(trackingId, name);
            }
        }

        private void InitNextStep()
        {
            // The step is incremented before it is read, so currStep is the new step and not the
            // one that was just tracked.
            tutorial.IncrementStep();

            var currStep = tutorial.GetCurrentStep();

            if (currStep != null)
            {
                if (ShouldEnd(currStep))
                {
                    tutorial.FinishTutorial();
                    // Nulling the step makes InitializeOverlayItems below remove every tutorial
                    // overlay item.
                    currStep = null;
                    round.showHint = true;
                    tutorialFinished.Dispatch();
                }
                else
                {
                    Log.Info("TUTORIAL : INITIALIZING NEXT STEP");
                    currStep.Reset();

                    // Skip the steps without capy text if there is no story enabled
                    if (!user.hasStoryEnabled && currStep.speaker == TutorialStep.Speaker.Companion && currStep.touchToContinue)
                    {
                        // The recursive call advances again and does its own overlay setup; the
                        // return keeps this frame from setting up the overlay a second time with
                        // the skipped step.
                        InitNextStep();
                        return;
                    }

                    var data = new TutorialViewData
                    {
                        text = currStep.textKey,
                        secondaryText = currStep.secondaryTextKey,
                        helpingHand = ToScreenPositions(currStep.helpingHand),
                        speaker = currStep.speaker,
                        tapToContinue = currStep.touchToContinue
                    };
                    showTutorialStep.Dispatch(data);

                    // When a step shows a helping hand, the regular hint is reset and switched off
                    // so it does not compete with the hand.
                    var showActualHint = true;

                    if (currStep.helpingHand.Count > 0)
                    {
                        resetHint.Dispatch();
                        showActualHint = false;
                    }

                    round.showHint = showActualHint;

                    // A charge target of 1 or more fills the companion at once. A lower target
                    // only adds charge when the companion is below it, and never drains it.
                    if (currStep.companionCharge >= 1)
                    {
                        companion.ChargeToFull();
                    }
                    else
                    {
                        var diff = currStep.companionCharge - companion.chargeLevel;
                        if (diff > 0)
                        {
                            // Iterations cover the missing fraction of the required charge,
                            // rounded up; e.g. requiredCharge 100, diff 0.4 and chargeModifier 15
                            // give ceil(40/15) = 3.
                            var iterations = Mathf.CeilToInt((companion.requiredCharge * diff) / companion.chargeModifier);
                            companion.state = CompanionState.Charging;
                            companion.Charge(iterations);
                        }
                    }

                    // A negative companionSwapColor leaves the color alone. Otherwise the number
                    // is turned into a string and parsed as a ColorId.
                    if (currStep.companionSwapColor >= 0)
                    {
                        companion.currentColor = EnumUtils.ParseEnum<ColorId>(currStep.companionSwapColor.ToString());
                    }


                    // An automatic move needs at least one helping-hand position as well as the
                    // executeMove flag.
                    if (currStep.executeMove && currStep.helpingHand.Count > 0)
                    {
                        executeTutorialMove.Dispatch();
                    }
                }
            }
            else
            {
                // When no next step exists, the finished signal and hints are set, but
                // FinishTutorial is not called here as it is on the ShouldEnd path.
                tutorialFinished.Dispatch();
                round.showHint = true;
            }

            InitializeOverlayItems(currStep);
        }

        /// <summary>
        /// With a step, every board cell gets its overlay item set from the step. Without one,
        /// existing overlay items are reset by the factory and removed from the tutorial layer.
        /// </summary>
        private void InitializeOverlayItems(TutorialStep step)
        {
            for (var index = 0; index < board.count; index++)
            {
                var overlayItem = board.GetItemAt(LayerId.Tutorial, index);
                if (step != null)
                {
                    SetTutorialItem(index, step, overlayItem);
                }
                else if (overlayItem != null)
                {
                    itemFactory.Reset(overlayItem);
                    board.RemoveItem(LayerId.Tutorial, index);
                }
            }
        }

        private void SetTutorialItem(int index, TutorialStep step, Entitas.Entity item)
        {
            // Missing or null overlay entities are replaced by a new entity placed on the tutorial
            // layer at this index.
            if (item == null || board.IsNullEntity(item))
            {
                item = repo.CreateEntity();
                board.SetItemAt(LayerId.Tutorial, item, index);
            }
            var isVisible = !board.IsInvisible(index);
            var xPos = board.GetGridX(index);
            // The row includes the board's scroll offset, so the lookup into the step's item grid
            // shifts with the current scroll.
            var yPos = board.GetGridY(index) + board.scrollOffset;

            // Invisible cells always get "-" no matter what the step's grid holds there.
            var name = isVisible ? step.GetItemType(xPos, yPos) : "-";

            // Don't overwrite current covers
            bool coverExist = name == "O" &&
                    item.HasComponent(CId.Opacity) && item.GetComponent<Opacity>(CId.Opacity).alpha > 0;
            // A cover "O" whose Opacity alpha is still above zero keeps its current state. Any
            // other name, or a cover faded to alpha 0, is reinitialized by the factory.
            if (!coverExist)
            {
                itemFactory.InitTutorial(item, name, index);
            }
        }

        /// <summary>
        /// Converts the helping-hand grid positions to screen positions. GetScreenY is given the
        /// column as well as the row.
        /// </summary>
        private IList<Vector2F> ToScreenPositions(IList<Vector2<int>> helpingHand)
        {
            var screenPositions = new List<Vector2F>();
            for (int i = 0, len = helpingHand.Count; i < len; ++i)
            {
                var pos = helpingHand[i];

                var item = new Vector2F
                {
                    x = board.GetScreenX(pos.x),
                    y = board.GetScreenY(pos.y, pos.x)
                };

                screenPositions.Add(item);
            }

            return screenPositions;
        }

        /// <summary>
        /// Only the three boost end conditions can end a tutorial. Each one ends it when in-game
        /// boost tutorials are disabled in settings, or when the user's normal progress markers
        /// already record that boost as gifted. A null step, an empty condition or any other
        /// condition returns false.
        /// </summary>
        public bool ShouldEnd(TutorialStep step)
        {
            var terminate = false;
            string endCondition = null;
            if (tutorial != null && step != null)
            {
                endCondition = step.endOnCondition;
            }

            if (!string.IsNullOrEmpty(endCondition))
            {
                switch (endCondition)
                {
                    case ("HailStormEnd"):
                        terminate = !settings.buyerTutorials.inGameBoostTutorialEnabled ||
                                user.progressMarkers.IsSetInNormal(
                                    ProgressMarkerHelper.GetMarkerForBoostGifted(BoostType.Hailstorm));
                        break;
                    case ("SuperDeliveryEnd"):
                        terminate = !settings.buyerTutorials.inGameBoostTutorialEnabled ||
                                user.progressMarkers.IsSetInNormal(
                                    ProgressMarkerHelper.GetMarkerForBoostGifted(BoostType.SuperDroneDelivery));
                        break;
                    case ("TileClearEnd"):
                        terminate = !settings.buyerTutorials.inGameBoostTutorialEnabled ||
                                user.progressMarkers.IsSetInNormal(
                                    ProgressMarkerHelper.GetMarkerForBoostGifted(BoostType.TileClear));
                        break;
                }
            }

            return terminate;
        }
    }
}
