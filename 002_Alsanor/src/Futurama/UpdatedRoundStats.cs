using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// updates the statistics of the running round, which are used when the round has finished
    /// </summary>
    public class UpdatedRoundStats : Command
    {
        [Inject] public bool gameWon { get; set; }
        [Inject] public ILastRoundStatistics lastRoundStatistics { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public IScore score { get; set; }
        [Inject] public ICompanion companion { get; set; }
		[Inject] public IUser user { get; set; }

        public override void Execute()
        {
            lastRoundStatistics.score = score.amount;

            // update number of CASCADES
            if (lastRoundStatistics.gemRefilled) {
                // A cascade count is recorded only after a refill happens, then reset for the next
                // move.
                lastRoundStatistics.cascadesHistory.Add(lastRoundStatistics.amountCascades);
                user.AddCascadeToHistory(lastRoundStatistics.amountCascades);
                lastRoundStatistics.amountCascades = 0;
                lastRoundStatistics.gemRefilled = false;
            }

            // Companion statistics are updated only while the round is not won.
            if (!gameWon) {
				// used for statistics
                lastRoundStatistics.companionRequiredCharge = companion.requiredCharge;
				// used for statistics
                lastRoundStatistics.companionTotalCharge = companion.totalCharge;
                // if round not won and the charging star is ready, increment counter movesCompanionCharged
                if (companion.state == CompanionState.Ready) {
                    lastRoundStatistics.movesCompanionCharged++;
                }
            }
        }
    }
}
