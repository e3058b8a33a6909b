using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Round objectives by type, by colour and by minimum score.
	/// </summary>
	public interface IObjectives
	{
		/// All objectives per type.
		IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
		/// All objectives per color.
		IList<ColorWinningCondition> colorWinningConditions { get; set; }
		/// The score that needs to be achieved
		int minScoreWinningCondition { get; set; }
		/// True if all objectives were fullfilled.
		bool allObjectivesFullfilled { get; }
		/// <summary>
		/// IsObjective has overloads for item types and for colours.
		/// </summary>
		bool IsAutoFillObjective(ItemTypeId id);
		bool IsObjective(ItemTypeId id);
		bool IsObjective(ColorId id);
		/// <summary>
		/// Returns a single progress value for all objectives together.
		/// </summary>
		IObjectiveProgress GetProgress();
	}
}
