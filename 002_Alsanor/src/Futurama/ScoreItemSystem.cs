/*
 * Adds score for items marked ToBeScored. The points are the item's scoring value times the
 * ToBeScored amount. They are shown at the item's board index in its score colour, or the default
 * colour, after any stagger delay.
 */
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	public class ScoreItemSystem : FuturamaSystem
	{
		[Inject]
		public IScore score {get;set;}

		[Inject]
		public ScoreUpdatedSignal scoreUpdated{ get; set; }

		[Inject]
		public CreateScoreObjectiveScoredSignal createScoreObjectiveScored{ get; set; }

		[Inject]
		public ObjectiveItemScoredSignal objectiveItemScored{ get; set; }

		[Inject]
		public IObjectives objectives { get; set; }
		

		protected override int[] GetTypeIds()
		{
			return new []
			{
				CId.ScoringValue,
				CId.ToBeScored
			};
		}

		protected override void Process(Entitas.Entity item)
		{
			// BoardPosition is read without a check, so scored items must have one.
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;

			var value = item.GetComponent<ScoringValue>(CId.ScoringValue);
			var scoring = item.GetComponent<ToBeScored>(CId.ToBeScored);
			float delay = 0f;
			if(item.HasComponent(CId.ItemEventsBaseDelay))
			{
				delay = item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
			}
			// A scoring value of 20 and an amount of 3 add 60.
			score.AddScore(value.amount * scoring.amount, index,
				item.HasComponent(CId.ScoreColor) == false ? Score.COLOR_DEFAULT : item.GetComponent<ScoreColor>(CId.ScoreColor).color,
				delay);
			// Only when a minimum score is a winning condition does the new total go out and a
			// score objective event get built and forwarded.
			if(objectives.minScoreWinningCondition > 0)
			{
				scoreUpdated.Dispatch(score.amount);
				var returnValue = new ReturnValue<ObjectiveScored>();
				createScoreObjectiveScored.Dispatch(returnValue);
				objectiveItemScored.Dispatch(returnValue.value);
			}
			item.RemoveComponent(CId.ToBeScored);
		}
	}
}
