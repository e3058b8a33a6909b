/*
 * Fills the injected GameUIData with objective progress, the current score and the moves left.
 */
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Model.Cross;
using Alsanor.Futurama.Model.Game;

namespace Alsanor.Futurama
{

    public class InitGameUI : strange.extensions.command.impl.Command
	{

        [Inject] public ReturnValue<GameUIData> gameHUDData { get; set; }
        [Inject] public GetObjectiveProgressSignal getObjectiveProgress { get; set; }
        [Inject] public IScore score { get; set; }
		[Inject] public IRound round { get; set; }

		public override void Execute ()
		{

            ReturnValue<System.Collections.Generic.List<ObjectiveProgress>> objectiveProgressValue = new ReturnValue<System.Collections.Generic.List<ObjectiveProgress>>();
            // The result is read right after Dispatch, so it is set only if a listener fills it
            // during the dispatch.
            getObjectiveProgress.Dispatch(objectiveProgressValue);

            gameHUDData.value.objectiveProgress = objectiveProgressValue.value;
            gameHUDData.value.score = score.amount;
            // Moves left is -1 when maxMoves is 0 or less; otherwise, 20 max with 12 made and 3
            // last-hurrah moves gives 5.
            gameHUDData.value.moves = round.maxMoves <= 0 ? -1 : round.maxMoves - round.moves - round.lastHurrahMovesPlaced;
        }
		
	}
}
