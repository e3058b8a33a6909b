/*
 * Each member is a const initialised from a ConfigItemType const, so it is a compile-time constant
 * and can serve as a switch case label. Its value is inlined into every caller, so code in another
 * assembly keeps the old character until it is rebuilt after a ConfigItemType change.
 */
using Alsanor.Futurama;

namespace Alsanor.Utils
{
	/// <summary>
	/// The item characters of the level matrices by the names InitItem switches on; the characters
	/// themselves are defined once, in ConfigItemType.
	/// </summary>
	public static class ItemConfig
	{
		public const string normalGemType = ConfigItemType.NORMAL;
		public const string windowGemType = ConfigItemType.WINDOW;
		public const string invisibleWindowGemType = ConfigItemType.INVISIBLE_WINDOW;
		public const string blockingGemType = ConfigItemType.BLOCKER;
		public const string ironBlockingGemType = ConfigItemType.IRON_BLOCKER;
		public const string glueType = ConfigItemType.GLUE;
		/// <summary>
		/// Holds ConfigItemType.LAYERED, not a wall constant, while ironWallType on the next line
		/// holds IRON_WALL, so the two wall names point at differently named characters.
		/// </summary>
		public const string wallType = ConfigItemType.LAYERED;
		public const string ironWallType = ConfigItemType.IRON_WALL;
		public const string dirtGemType = ConfigItemType.DIRT;
		public const string dropTypeOne = ConfigItemType.DROPPING_1;
		public const string dropTypeTwo = ConfigItemType.DROPPING_2;
		public const string dropTypeThree = ConfigItemType.DROPPING_3;
		public const string viralItemType = ConfigItemType.VIRAL;
		public const string viralFactoryType = ConfigItemType.VIRAL_FACTORY;
		public const string emptyType = ConfigItemType.EMPTY;
		public const string bombType = ConfigItemType.BOMB;
		public const string bulletType = ConfigItemType.BULLET;
		/// <summary>
		/// Holds ConfigItemType.RAINBOW; doubleRainbowType further down holds DOUBLE_RAINBOW.
		/// </summary>
		public const string directionGemType = ConfigItemType.RAINBOW;
		public const string rainBombType = ConfigItemType.RAIN_BOMB;
		public const string rainBulletType = ConfigItemType.RAIN_BULLET;
		public const string bulletStarType = ConfigItemType.BULLET_STAR;
		public const string bulletBombType = ConfigItemType.BULLET_BOMB;
		public const string doubleBombType = ConfigItemType.DOUBLE_BOMB;
		public const string doubleRainbowType = ConfigItemType.DOUBLE_RAINBOW;
		public const string climberType = ConfigItemType.CLIMBER;
		public const string wheelType = ConfigItemType.WHEEL;
		public const string snakeType = ConfigItemType.SNAKE;
		/// <summary>
		/// The turning cannon.
		/// </summary>
		public const string cannonTypeX = ConfigItemType.CANNON;
		/// <summary>
		/// The fixed cannon.
		/// </summary>
		public const string cannonTypeY = ConfigItemType.CANNON_FIXED;
		/// <summary>
		/// A character of its own, CANNON_GEM, distinct from both cannon types above.
		/// </summary>
		public const string cannonGemType = ConfigItemType.CANNON_GEM;
		public const string questionGemType = ConfigItemType.QUESTION;
		public const string keyItemType = ConfigItemType.KEY;
		/// <summary>
		/// Several names from here on lack the Type suffix (attackDrone, randomSuperDrone,
		/// camouflageKeyItem), but they hold item characters like the rest.
		/// </summary>
		public const string attackDrone = ConfigItemType.ATTACK_DRONE;
		public const string converterType = ConfigItemType.CONVERTER;
		public const string conveyorBlockerType = ConfigItemType.CONVEYOR_BLOCKER;
		public const string zombieDroneType = ConfigItemType.ZOMBIE_DRONE;
		public const string bombDroneType = ConfigItemType.BOMB_DRONE;
		public const string vendingMachineType = ConfigItemType.VENDING_MACHINE;
		public const string randomSuperDrone = ConfigItemType.RANDOM_SUPERDRONE;
		public const string camouflageKeyItem = ConfigItemType.CAMOUFLAGE_KEY;
	}
}
