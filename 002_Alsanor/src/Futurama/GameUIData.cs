using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Game GUI data.
	/// </summary>
	public class GameUIData
	{
		/// <summary>
		/// Gets or sets the score.
		/// </summary>
		/// <value>The score.</value>
		public int score { get; set; }
		
		/// <summary>
		/// Gets or sets the moves.
		/// </summary>
		/// <value>The moves.</value>
		public int moves { get; set; }
		
		/// <summary>
		/// Gets or sets the objective progress.
		/// </summary>
		/// <value>The objective progress.</value>
		public List<ObjectiveProgress> objectiveProgress { get; set; }
	}
}
