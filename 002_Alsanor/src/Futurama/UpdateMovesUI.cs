/*
 * Works out the moves left and a warning flag now, then reports them through MovesUpdatedSignal
 * after the injected delay.
 */
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{

    public class UpdateMovesUI : strange.extensions.command.impl.Command
	{

		[Inject] public float delay { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public MovesUpdatedSignal movesUpdated { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public DelayedExecutionSignal delayedExecution { get; set; }

		public override void Execute ()
		{
            int movesLeft = round.maxMoves <= 0 ? -1 : round.maxMoves - round.moves - round.lastHurrahMovesPlaced;
			// No warning in LastHurrah mode or with unlimited moves (-1); with a threshold of 5,
			// having 3 moves left warns.
			bool isWarning = round.gameMode != GameMode.LastHurrah && movesLeft <= settings.movesLeftWarning && movesLeft >= 0;
			MovesUpdatedSignal movesUpdated_ = movesUpdated;
			delayedExecution.Dispatch (delay, () => movesUpdated_.Dispatch (movesLeft, isWarning));
		}
		
	}
}
