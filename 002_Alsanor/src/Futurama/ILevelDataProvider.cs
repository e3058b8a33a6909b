/*
 * Level data provider: it holds the world list and the current world, level and progress, resolves
 * levels by world and index or name, builds level index tables, and accepts world updates and
 * hard-mode changes.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ILevelDataProvider
	{
		List<string> worlds { get; }
		string currentWorldId{ get;  }
		int currentWorldIndex{ get; }
		int currentLevelIndex{ get;}
		Progress currentLevelProgress{ get;  }
		ILevel currentLevel{ get; }
		void Update(IList<World> worldsList);
		List<LevelIndexItem> GetLevelIndexTable();
		List<LevelIndexItem> GetLevelIndexTable(string world);
		ILevel GetLevelFromConfig(string world, int index);
		ILevel GetLevelFromConfig(string world, string levelName);

		void SetHardMode(int hardMode);
		void SetCurrentLevel(int index);
		void SetCurrentWorld(int index);
		void SetCurrentWorld(string world);

	}
}
