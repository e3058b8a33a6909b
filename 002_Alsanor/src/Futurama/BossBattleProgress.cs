/*
 * Holds boss-battle state for both sides, plus whose turn it is and the last scored objective.
 * currentPlayerData returns the boss entry when currentPlayerId is Boss and the user entry
 * otherwise.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class BossBattleProgress
	{
		public BossBattleProgress()
		{
		}

		public BossBattleProgress.PlayerData user { get; set; }
		public BossBattleProgress.PlayerData boss { get; set; }

		public PlayerTypeId currentPlayerId { get; set; }
		public ObjectiveScored objectiveScored { get; set; }

		public BossBattleProgress.PlayerData currentPlayerData
		{
			get { return currentPlayerId == PlayerTypeId.Boss ? boss : user; }
		}

		public class PlayerData
		{
			public List<ColorId> comboColorIds;
			public List<ColorId> comboColorIdsLeft;
			public CharacterId characterId;
			public string worldId;
			/// <summary>
			/// The text that will be displayed on the boss battle name plate.
			/// </summary>
			public string namePlateText;

			public float relativeHealthAmount;

			public PlayerData(BossBattle.Player player, List<ColorId> colorCombo, CharacterId character, string world, string namePlateText = null)
			{
				comboColorIds = colorCombo;
				comboColorIdsLeft = player.colorCombo;
				characterId = character;
				// Stores the fraction of health left. For example, damage 30 of 120 hitpoints
				// gives 1 - 0.25 = 0.75. The float cast keeps this from becoming integer division.
				relativeHealthAmount = 1f - ((float)player.damage / player.hitpoints);
				worldId = world;
				this.namePlateText = namePlateText;
			}
		}
	}
}
