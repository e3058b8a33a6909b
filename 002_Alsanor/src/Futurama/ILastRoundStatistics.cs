using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Statistics for one round. All members are settable, and Reset clears them before the next
	/// round.
	/// </summary>
	public interface ILastRoundStatistics
	{
		// stats played
		int moves{ get; set; }

		// stats result
		int score{ get; set; }
		/// <summary>
		/// The score before the final bonus phase, kept apart from the full score.
		/// </summary>
		int scoreWithoutLastHurrah { get; set; }

		// stats companion
		int companionUsed{ get; set; }
		/// <summary>
		/// Also records the moves it took to charge the companion each time, in the history list.
		/// </summary>
		int movesCompanionCharged{ get; set; }
		List<int> movesCompanionChargedHistory{ get; set; }
		int companionRequiredCharge { get; set; }
		int companionTotalCharge { get; set; }

		// stats boost and shop      
		int extraMovesBought{ get; set; }
		/// <summary>
		/// Bought in this round.
		/// </summary>
		int extraHealthBought{ get; set; }

		// stats objectives
		int objectiveItemsRequired{ get; set; }
		/// <summary>
		/// objectiveItemsCollected is counted against objectiveItemsRequired.
		/// </summary>
		int objectiveItemsCollected{ get; set; }

		int bulletsCreated{ get; set; }
		int bombsCreated{ get; set; }
		int rainbowsCreated{ get; set; }
		/// <summary>
		/// The number of special gems merged together.
		/// </summary>
		int supersMerged { get; set; }

		// reshuffling
		int amountCascades{ get; set; }
		int amountReshuffles{ get; set; }
		/// <summary>
		/// Whether gems were refilled during the round.
		/// </summary>
		bool gemRefilled { get; set; }

		List<int> cascadesHistory{ get; set; } // number of cascades after each match
		List<int> possibleMovesHistory{ get; set; } // list of numbers of possible moves
		/// <summary>
		/// A turn without a match records 0, so the list keeps one entry per turn.
		/// </summary>
		List<int> matchesScoreHistroy { get; set; } //score for each turn eg: match, match, match, 0, match, match, 0, ...

		LastRoundStatistics.Result result { get; set; }
		bool wonForTheFirstTime { get; set; }
		IDictionary<string, int> itemsBought { get; set; } // amount of bought items (explosions) this session
		IDictionary<BoostType, int> boostsUsed { get; set; } // amount of used boosts this session
		IDictionary<BoostType, int> purchasedBoostsUsed { get; set; } // amount of used purchased boosts this session
		/// <summary>
		/// Compare with GetStarsForScore on the level.
		/// </summary>
		int stars { get; set; }
		List<ObjectiveProgress> objectivesProgress{ get; set; }
		/// <summary>
		/// Fraction of objectives completed, expected to fall between 0 and 1.
		/// </summary>
		float objectivesCompletedFraction { get; set; }
		void Reset ();
	}
}
