using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Boss battle model of one level: the colour combo both sides have to match and the two
	/// players with their hitpoints and damage.
	/// </summary>
	public class BossBattle : IBossBattle
	{
		public BossBattle()
		{
			colorCombo = new List<ColorId>();
			playerHitpointsModifer = 1f;
		}

		public List<ColorId> colorCombo { get; set; }
		public float playerHitpointsModifer { get; set; }
		/// <summary>
		/// Null until InitBossBattle sets up a level with a boss.
		/// </summary>
		public Dictionary<PlayerTypeId, Player> players { get; set; }

		/// <summary>
		/// One side of the battle. colorCombo holds the colours still to match; once it is empty
		/// colorComboActivate is set and the combo hits the other side at the end of the move.
		/// </summary>
		public class Player
		{
			public int hitpoints { get; set; }
			public int damage { get; set; }
			public List<ColorId> colorCombo { get; set; }
			public bool colorComboActivate { get; set; }

			public bool isAlive { get { return damage < hitpoints; } }
		}
	}
}
