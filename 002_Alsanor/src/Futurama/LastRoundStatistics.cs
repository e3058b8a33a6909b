/*
 * Collects the counters, per-move histories and outcome of one played round in a single mutable
 * object that other code fills in during play and reads afterwards. The constructor allocates the
 * lists and dictionaries and then calls Reset, so the collections are non-null after construction
 * and Reset can clear them in place. Reset returns most counters to their starting values, so the
 * same object can be reused for the next round.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Represents the history of the last game played; it is used to transfer these parameters.
	/// </summary>
	public class LastRoundStatistics : ILastRoundStatistics
	{
		/// <summary>
		/// Outcome of the round; Reset sets it back to Lost.
		/// </summary>
		public enum Result
		{
			Lost,
			Won,
			Quit,
		}

		public LastRoundStatistics()
		{
			movesCompanionChargedHistory = new List<int> ();
			itemsBought = new Dictionary<string, int> ();
			cascadesHistory = new List<int> ();
			possibleMovesHistory = new List<int> ();
			matchesScoreHistroy = new List<int> ();
			boostsUsed = new Dictionary<BoostType, int> ();
			purchasedBoostsUsed = new Dictionary<BoostType, int> ();
			// Reset has to run after the allocations above, because it calls Clear on each of
			// those collections.
			Reset ();
		}

		// Integers
		public int moves { get; set; }

		public int score { get; set; }

		public int scoreWithoutLastHurrah { get; set; }

		public int companionUsed { get; set; }

		public int movesCompanionCharged { get; set; }

		public List<int> movesCompanionChargedHistory { get; set; }

		public int companionRequiredCharge { get; set; }

		public int companionTotalCharge { get; set; }

		public int extraMovesBought { get; set; }

		public int extraHealthBought { get; set; }

		public int objectiveItemsRequired { get; set; }

		public int objectiveItemsCollected { get; set; }

		public int bulletsCreated { get; set; }

		public int bombsCreated { get; set; }

		public int rainbowsCreated { get; set; }

		public int supersMerged { get; set; }

		public int amountCascades { get; set; }

		public int amountReshuffles { get; set; }

		public bool gemRefilled { get; set; }

		public List<int> cascadesHistory { get; set; }

		public List<int> possibleMovesHistory { get; set; }

		public List<int> matchesScoreHistroy { get; set; }

		public Result result { get; set; }

		public bool wonForTheFirstTime { get; set; }

		public IDictionary<string, int> itemsBought { get; set; }

		public IDictionary<BoostType, int> boostsUsed { get; set; }

		public IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }

		public int stars { get; set; }

		public List<ObjectiveProgress> objectivesProgress { get; set; }

		public float objectivesCompletedFraction { get; set; }

		public void Reset()
		{
			moves = 0;
			companionUsed = 0;
			// Restarts at -1 rather than 0, unlike every other integer counter reset here.
			movesCompanionCharged = -1;
			movesCompanionChargedHistory.Clear ();
			companionRequiredCharge = 0;
			companionTotalCharge = 0;
			extraMovesBought = 0;
			extraHealthBought = 0;
			objectiveItemsRequired = 0;
			objectiveItemsCollected = 0;
			bulletsCreated = 0;
			bombsCreated = 0;
			rainbowsCreated = 0;
			supersMerged = 0;
			amountCascades = 0;
			amountReshuffles = 0;
			gemRefilled = false;
			cascadesHistory.Clear ();
			possibleMovesHistory.Clear ();
			boostsUsed.Clear ();
			purchasedBoostsUsed.Clear ();
			// A reset round reads as Lost until some other code assigns the real outcome.
			result = Result.Lost;
			wonForTheFirstTime = false;
			itemsBought.Clear ();
			stars = 0;
			objectivesCompletedFraction = 0;
			// This gets a new list instead of Clear, so a list obtained from this object before
			// Reset keeps its old entries.
			objectivesProgress = new List<ObjectiveProgress> ();
			scoreWithoutLastHurrah = 0;
		}
	}
}
