/*
 * Boss battle state: a settable color combo, a player hitpoints modifier and players per
 * PlayerTypeId.
 */
using System.Collections.Generic;

using Entitas;

namespace Alsanor.Futurama
{
	public interface IBossBattle
	{
		List<ColorId> colorCombo { get; set; }
		float playerHitpointsModifer { get; set; }
		Dictionary<PlayerTypeId, BossBattle.Player> players { get; set; }
	}
}
