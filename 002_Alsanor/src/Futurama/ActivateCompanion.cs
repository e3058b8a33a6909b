/*
 * Provides the base command for companion activations, with the activated index and shared game
 * services injected. Subclasses check their own preconditions and apply their effect. Then they
 * call ActivatedCompanion to record the turn and reset per-turn state, and after it
 * EnterRenderCompanionActivation to move to the render phase.
 */
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public abstract class ActivateCompanion : Command
    {
        [Inject] public int activatedIndex { get; set; }
        [Inject] public IBoard board { get; set; }
        [Inject] public ICompanion companion { get; set; }
        [Inject] public ResetHintSignal resetHint { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
        [Inject] public IGamePhases phases { get; set; }
        [Inject] public IViralSpread viralSpread { get; set; }
        [Inject] public IClimber climber { get; set; }
        [Inject] public ResetTargetsSignal resetTargets { get; set; }
        [Inject] public IAudioService audioService { get; set; }
        [Inject] public ICurrentMove move { get; set; }
        [Inject] public ITutorial tutorial { get; set; }
        [Inject] public EnterHandleItemsSignal enterHandleItems { get; set; }
        [Inject] public IItemHelper itemHelper { get; set; }
        [Inject] public CompanionUpdatedSignal companionUpdated { get; set; }
        [Inject] public ILevel level { get; set; }
        [Inject] public TutorialInputCompletedSignal tutorialInputCompleted { get; set; }
        [Inject] public IWarpField warpField { get; set; }
        
        /// <summary>
        /// Marks this turn as a companion use: the same player keeps the turn, and the companion is
        /// reset. Viral spread, climbing and warping are switched off for the rest of the turn.
        /// Clearing climber.shouldClimb makes HandleClimbing return early with didClimb false.
        /// </summary>
        protected void ActivatedCompanion()
        {
            audioService.Play(AudioId.CharacterAction, level.characterId, -1, 0f, 0f);
            move.origin = activatedIndex;
            resetTargets.Dispatch();
            resetHint.Dispatch();
            round.lastActionType = LastActionType.UseCompanion;
            round.shouldSwitchPlayer = false;
            companion.Reset();
            // The move is counted as one without spread, and spreading stops.
            viralSpread.movesWithoutSpread += 1;
            viralSpread.isSpreading = false;
            climber.shouldClimb = false;
            warpField.shouldWarp = false;
            UpdateRoundStats();
            companionUpdated.Dispatch();
            if (tutorial.isActive)
                tutorialInputCompleted.Dispatch();
        }

        /// <summary>
        /// Archives the moves-charged count before resetting it to -1. Swapping these lines would
        /// record -1 in the history.
        /// </summary>
        private void UpdateRoundStats()
        {
            lastRoundStatistics.companionUsed += 1;
            lastRoundStatistics.movesCompanionChargedHistory.Add(lastRoundStatistics.movesCompanionCharged);
            lastRoundStatistics.movesCompanionCharged = -1;
        }

        protected void EnterRenderCompanionActivation()
        {
            phases.Enter(PhaseType.RenderCompanionActivation);
        }

        /// <summary>
        /// Checks only the Items layer at the index.
        /// </summary>
        protected bool HasColor(int index)
        {
            var item = board.GetItemAt(LayerId.Items, index);
            var hasColor = item.HasComponent(CId.ItemColor);
            return hasColor;
        }
    }
}
