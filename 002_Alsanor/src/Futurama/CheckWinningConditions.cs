/*
 * Decides whether the current round is won and stores the objective progress in the last-round
 * statistics.
 */
namespace Alsanor.Futurama
{
    public class CheckWinningConditions : strange.extensions.command.impl.Command
    {
        [Inject]
        public ReturnValue<bool> gameWon { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IScore score { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public IObjectives objectives { get; set; }

        [Inject]
        public IBossBattle bossBattle { get; set; }

        public override void Execute()
        {
            // Boss levels ignore objectives: the round is won only once the Boss player is dead.
            if (level.hasBoss)
            {
                var player1 = bossBattle.players[PlayerTypeId.Boss];
                gameWon.value = !player1.isAlive;
            }
            else if (objectives.colorWinningConditions.Count == 0 &&
                     objectives.typeWinningConditions.Count == 0)
            {
                // A level with neither color nor type conditions is won by using up the moves,
                // i.e. when moves reaches maxMoves.
                gameWon.value = (round.moves >= round.maxMoves);
            }
            else
            {
                gameWon.value = objectives.allObjectivesFullfilled;
            }

            // The progress figures are recorded whatever the win result is, including on boss
            // levels.
            var progress = objectives.GetProgress();
            lastRoundStatistics.objectivesCompletedFraction = progress.progress;
            Log.Info("ROUND PROGRESS : " + progress.amountCollected + " / " + progress.amountRequired + " [" + level.name + "]");
            lastRoundStatistics.objectiveItemsRequired = progress.amountRequired;
            lastRoundStatistics.objectiveItemsCollected = progress.amountCollected;
        }
    }
}
