/*
 * Initialises Entitas entities as board items. Each method takes an existing Entity to set up
 * instead of creating one, and all but InitBoostItem and Reset also take the board index. Several
 * variants take initFromLevelData and a hitpoints count that defaults to 1, and some take a
 * ColorId, a layer or a type string. Reset takes only the entity.
 */
using Entitas;

namespace Alsanor.Futurama
{
	public interface IItemFactory
	{
		/// <summary>
		/// InitEmptyItem and InitNoneItem are the two methods that take a LayerId as well as the
		/// index.
		/// </summary>
		void InitEmptyItem(Entity item, int index, LayerId layerId);
		/// <summary>
		/// InitField, InitCover and InitTutorial take a type string, unlike the enum-typed
		/// variants.
		/// </summary>
		void InitField(Entity item, string type, int index, bool initFromLevelData);
		void InitCover(Entity item, string type, int index, bool initFromLevelData);
		/// <summary>
		/// In this and the other hitpoints methods the default is 1; initFromLevelData has no
		/// default anywhere except InitViralItem, where it defaults to false.
		/// </summary>
		void InitBackgroundField(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
		void InitCreatorFields(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
		void InitEmptyField(Entity item, int index);
		void InitExitField(Entity item, int index);
		void InitNormalField(Entity item, int index);

		/// <summary>
		/// InitNormalGem takes a ColorId, as do InitClimber, InitCannonGem, InitQuestionGem,
		/// InitKeyItem, InitWarpField, the zombie and bomb drone methods and InitVendingMachine.
		/// </summary>
		void InitNormalGem(Entity item, int index, ColorId colorId);
		void InitWindowGem(Entity item, int index);
		void InitInvisibleWindowGem(Entity item, int index);
		void InitBlockingGem(Entity item, int index);
		void InitIronBlockingGem(Entity item, int index);
		void InitGlue(Entity item, int index);
		void InitSpawningField(Entity item, int index);
		void InitVisibleSpawningField(Entity item, int index);
		void InitDirtGem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
		/// <summary>
		/// InitDroppingItem is the one method that takes an ItemTypeId.
		/// </summary>
		void InitDroppingItem(Entity item, int index, ItemTypeId typeId);
		void InitLayeredItem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
		void InitIronWall(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
		void InitViralFactoryItem(Entity item, int index);
		void InitViralItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1);
		/// <summary>
		/// The options string is optional in both InitCagedCover and InitMarmaladeCover and comes
		/// after hitpoints.
		/// </summary>
		void InitCagedCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "");

		/// <summary>
		/// These initialise single special items; the combined bullet, bomb, rainbow and star
		/// variants follow.
		/// </summary>
		void InitBomb(Entity item, int index);
		void InitBullet(Entity item, int index);
		void InitRainbow(Entity item, int index);

		void InitBulletBomb(Entity item, int index);
		void InitBulletStar(Entity item, int index);
		void InitDoubleBomb(Entity item, int index);
		void InitDoubleRainbow(Entity item, int index);
		void InitRainBomb(Entity item, int index);
		void InitRainBullet(Entity item, int index);
		void InitColumnBursterEffect(Entity item, int index);
		void InitTutorialCover(Entity item, int index);

		void InitNoneItem(Entity item, int index, LayerId layerId);
		void InitTutorial(Entity item, string type, int index);
		void InitCompanionColorCollect(Entity item, int index);
		void InitClimber(Entity item, int index, ColorId colorId);
		void InitSpawnClimberCover(Entity item, int index);

		void InitInkSplash(Entity item, int index);
		void InitBlackHole(Entity item, int index);
		void InitBoostItem(Entity item);
		/// <summary>
		/// InitWheel is the one method with a colour count, which defaults to 6.
		/// </summary>
		void InitWheel(Entity item, int index, bool initFromLevelData, int colorCount = 6);
		void InitSnake(Entity item, int index);
		/// <summary>
		/// Rotating is a plain flag here, while InitCannonGem takes its direction as an int next to
		/// a ColorId.
		/// </summary>
		void InitCannon(Entity item, int index, bool rotating);
		void InitCannonGem(Entity item, int index, ColorId colorId, int direction);
		void InitQuestionGem(Entity item, int index, ColorId colorId);
		void InitMarmaladeCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "");
		void InitKeyItem(Entity item, int index, ColorId colorId);
		void InitDroppableSpawningField(Entity item, int index);
		void InitVisibleDroppableSpawningField(Entity item, int index);
		void InitAttackDrone(Entity item, int index);
		void Reset(Entity item);
		void InitNibblonian(Entity item, int index);
		void InitWarpField(Entity item, int index, ColorId colorId);
		void InitConverter(Entity item, int index);
		void InitShotgun(Entity item, int index);
		void InitConveyorBlocker(Entity item, int index);
		void InitZombieDrone(Entity item, int index, ColorId colorId);
		void InitBombDrone(Entity item, int index, ColorId colorId);
		void InitVendingMachine(Entity item, int index, ColorId colorId);
		void InitRandomSuperdrone(Entity item, int index);
		void InitCamouflageCover(Entity item, int index);
		void InitCamouflageKeyItem(Entity item, int index);
	}
}
