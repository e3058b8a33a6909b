/*
 * Contract for a level definition. Board size, move limit, companion, spawning, winning
 * conditions, hard-mode scores and boss settings are read-write properties. It also gives layer
 * access by layer id, type id and x, y coordinates, cloning, and serialisation to a string-keyed
 * dictionary.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ILevel
	{
		string name{ get; set; }
		int width{ get; set; }
		int height{ get; set; }
		int maxMoves{ get; set; }
		CompanionTypeId companionType{ get; set; }
		int companionRequiredCharge{ get; set; }
		bool superMergingEnabled{ get; set; }
		IList<ItemTypeId> preventItems{ get; set; }
		IList<int> starThresholds{ get; set; }
		int hardModeMinScore{ get; set; }
		int hardModeMaxScore{ get; set; }
		IDictionary<ItemTypeId, int> typeWinningConditions{ get; set; }
		IList<ColorWinningCondition> colorWinningConditions{ get; set; }
		IDictionary<string, int> itemSpawnPercentages{ get; set; }
		IDictionary<string, int> itemMinSpawnAmount{ get; set; }
		IDictionary<string, int> itemMaxSpawnAmount{ get; set; }
		List<ColorId> colorSpawningOrder{ get; set; }
		int acsMin{ get; set; }
		int acsMax{ get; set; }
		int maxCascades{ get; set; }
		/// <summary>
		/// hasBoss is the one read-only property; every other property has both get and set.
		/// </summary>
		bool hasBoss { get; }
		CharacterId characterId{ get; set; }
		string characterSkin { get; set; }
		int GetHardModeObjectiveScore(int hardMode, float hardModeScoreFactor);
		/// <summary>
		/// GetFromLayer and SetToLayer address cells by layer id, type id and x, y, and carry their
		/// values as strings.
		/// </summary>
		string GetFromLayer(string layerId, string typeId, int x, int y);
		void SetToLayer(string layerId, string typeId, int x, int y, string value);
		bool IsObjectiveType(ItemTypeId typeId);
		LevelMatrix GetMatrix(string layerId, string typeId);
		ILevel Clone();
		IDictionary<string, object> Serialize ();
		int GetStarsForScore (int score);

		List<BoostType> ingameBoosts { get; set; }
		List<BoostType> pregameBoosts { get; set; }
		List<SpawningItem> spawningSet { get; set; }
        Level.BossBattle bossBattle { get; set; }
        int camouflageHitpoints { get; set; }
	}
}
