/*
 * Scores a companion charge during the last hurrah, then hands on to item handling. Execute first
 * enters the LastHurrahCompanionScoring phase. With a charge level of at least 1, it calls
 * ExtractCharge, scores companionChargeScore and waits lastHurrahCompanionScoreDuration; otherwise
 * it goes straight on. Both paths end by dispatching LastHurrahEnterHandleItemsSignal.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class LastHurrahScoreCompanion : Command
    {
        [Inject] public ISettings settings { get; set; }
        [Inject] public IScore score { get; set; }
        [Inject] public ScoreUpdatedSignal scoreUpdate { get; set; }
        [Inject] public ICompanion companion { get; set; }
        [Inject] public CompanionUpdatedSignal companionUpdate { get; set; }
        [Inject] public IGamePhases phases { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public CompanionChargeScoredSignal companionChargeScored { get; set; }
        [Inject] public LastHurrahEnterHandleItemsSignal lastHurrahEnterHandleItems { get; set; }

        public override void Execute()
        {    
            // Change phase to wait for view to trigger ready
            phases.Enter(PhaseType.LastHurrahCompanionScoring);
            
            // If charge available
            if (companion.chargeLevel >= 1) {
                // Extract charge and score it
                companion.ExtractCharge();
                // The same settings value is both added to the score here and reported through
                // companionChargeScored.
                score.ScoreCompanionCharge(settings.companionChargeScore);
                companionUpdate.Dispatch();
                companionChargeScored.Dispatch(settings.companionChargeScore);
                // Sent after the charge has been scored, so the amount it carries already includes
                // the charge.
                scoreUpdate.Dispatch(score.amount);

                // Waits until delay finished 
                delayedExecution.Dispatch(settings.view.lastHurrahCompanionScoreDuration, lastHurrahEnterHandleItems.Dispatch);
            }
            // if non available, continue to Item Handling
            else {
                lastHurrahEnterHandleItems.Dispatch();
            }
        }
    }
}
