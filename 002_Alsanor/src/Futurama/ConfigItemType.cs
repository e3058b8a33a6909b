/*
 * Defines the one-character codes a config uses for items and maps them to ItemTypeId through a
 * static dictionary, alongside the field table in ConfigFieldType. Several characters mean
 * different things in the two tables, such as "-", "C", "X", "A" and "n", so a caller must choose
 * the table by the layer it is reading.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama {

	public static class ConfigItemType {
		/// <summary>
		/// RANDOM_COLOR is not a key in ToItemTypeId, so "?" cannot be turned into an ItemTypeId
		/// here: the indexer throws and TryGetValue returns false.
		/// </summary>
		public const string RANDOM_COLOR = "?";
		public const string BLOCKER = "+";
		public const string IRON_BLOCKER = "i";
		public const string GLUE = "G";
		public const string LAYERED = "=";
		public const string IRON_WALL = "I";
		public const string DIRT = "d";
		public const string WINDOW = "-";
		public const string INVISIBLE_WINDOW = "_";
		public const string NORMAL = "*";
		/// <summary>
		/// Empty is "o" among item codes but "-" among field codes, where "-" here means WINDOW
		/// instead; both EMPTY constants reach ItemTypeId.Empty.
		/// </summary>
		public const string EMPTY ="o";
		public const string BOMB = "b";
		/// <summary>
		/// Codes that differ only in case are distinct keys under the default comparer: "b" gives
		/// Bomb and "B" gives DoubleBomb, and likewise "r"/"R" and "s"/"S".
		/// </summary>
		public const string DOUBLE_BOMB = "B";
		public const string RAINBOW = "r";
		public const string DOUBLE_RAINBOW = "R";
		public const string BULLET = "s";
		public const string BULLET_STAR = "S";
		public const string VIRAL = "V";
		public const string VIRAL_FACTORY = "W";
		public const string RAIN_BULLET = "X";
		public const string RAIN_BOMB = "Y";
		public const string BULLET_BOMB = "Z";
		public const string DROPPING_1 = "!";
		public const string DROPPING_2 = "|";
		public const string DROPPING_3 = ":";
		public const string CLIMBER = "c";
		public const string CANNON = "C";
		public const string CANNON_FIXED = "K";
		public const string CANNON_GEM = "g";
		public const string WHEEL = "w";
		public const string SNAKE = "n";
		public const string QUESTION = "Q";
		public const string KEY = "k";
		public const string ATTACK_DRONE = "A";
		public const string ZOMBIE_DRONE = "z";
		public const string CONVERTER = "#";
		public const string CONVEYOR_BLOCKER = "^";
		public const string BOMB_DRONE = "@";
		public const string VENDING_MACHINE = "v";
		public const string RANDOM_SUPERDRONE = ".";
		public const string CAMOUFLAGE_KEY = "$";

		/// <summary>
		/// BLOCKER and IRON_BLOCKER, WINDOW and INVISIBLE_WINDOW, and CANNON and CANNON_FIXED each
		/// share one ItemTypeId, so the variant is lost after lookup. Each key may appear only
		/// once, since a repeated key would make this initializer throw when the type is first
		/// used.
		/// </summary>
		public static readonly Dictionary<string, ItemTypeId> ToItemTypeId = new Dictionary<string, ItemTypeId> {
			{ BLOCKER, ItemTypeId.Blocking },
			{ IRON_BLOCKER, ItemTypeId.Blocking },
			{ GLUE, ItemTypeId.Glue },
			{ LAYERED, ItemTypeId.Layered },
			{ IRON_WALL, ItemTypeId.IronWall },
			{ DIRT, ItemTypeId.Dirt },
			{ WINDOW, ItemTypeId.Window },
			{ INVISIBLE_WINDOW, ItemTypeId.Window },
			{ NORMAL, ItemTypeId.Normal },
			{ EMPTY, ItemTypeId.Empty },
			{ BOMB, ItemTypeId.Bomb },
			{ DOUBLE_BOMB, ItemTypeId.DoubleBomb },
			{ RAINBOW, ItemTypeId.Rainbow },
			{ DOUBLE_RAINBOW, ItemTypeId.DoubleRainbow },
			{ BULLET, ItemTypeId.Bullet },
			{ BULLET_STAR, ItemTypeId.BulletStar },
			{ VIRAL, ItemTypeId.Viral },
			{ VIRAL_FACTORY, ItemTypeId.ViralFactory },
			{ RAIN_BULLET, ItemTypeId.RainBullet },
			{ RAIN_BOMB, ItemTypeId.RainBomb },
			{ BULLET_BOMB, ItemTypeId.BulletBomb },
			{ DROPPING_1, ItemTypeId.Drop1 },
			{ DROPPING_2, ItemTypeId.Drop2 },
			{ DROPPING_3, ItemTypeId.Drop3 },
			{ CLIMBER, ItemTypeId.Climber },
			{ CANNON, ItemTypeId.Cannon },
			{ CANNON_FIXED, ItemTypeId.Cannon },
			{ CANNON_GEM, ItemTypeId.CannonGem },
			{ WHEEL, ItemTypeId.Wheel },
			{ SNAKE, ItemTypeId.Snake },
			{ QUESTION, ItemTypeId.Question },
			{ KEY, ItemTypeId.Key },
			{ ATTACK_DRONE, ItemTypeId.AttackDrone },
			{ CONVERTER, ItemTypeId.Converter },
			{ CONVEYOR_BLOCKER, ItemTypeId.ConveyorBlocker },
			{ ZOMBIE_DRONE, ItemTypeId.ZombieDrone },
			{ BOMB_DRONE, ItemTypeId.BombDrone },
			{ VENDING_MACHINE, ItemTypeId.VendingMachine},
			{ RANDOM_SUPERDRONE, ItemTypeId.RandomSuperdrone},
			{ CAMOUFLAGE_KEY, ItemTypeId.CamouflageKey}
		};
	}
}
