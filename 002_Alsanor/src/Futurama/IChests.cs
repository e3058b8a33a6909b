/*
 * Chest data per ColorId for hitpoints and locked keys, initialized from a board.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IChests
	{
		Dictionary<ColorId, int> chestHitpointsOnTheBoard { get; }
		Dictionary<ColorId, int> lockedKeys { get; }

		void Init(IBoard board);
	}
}
