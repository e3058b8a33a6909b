/*
 * Updateable store of a BoostConfig per BoostType. It looks up one type, the boosts unlocked at a
 * world and level, and a boost new at a level.
 */
using Entitas;

using System.Collections.Generic;

using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public interface IBoostsConfig : IUpdateable
	{
		IDictionary<BoostType, BoostConfig> boosts { get; }

		BoostConfig GetConfig(BoostType type);

		List<BoostConfig> GetUnlockedBoosts(int worldIndex, int levelIndex);

		BoostConfig FindNewBoostForLevel(int worldIndex, int levelIndex);
	}
}
