/*
 * String ids that pick sprites for board items, fields, covers and editor views. Many ids are
 * grouped by item kind and then by gem color. Some values end in an underscore, and some full ids
 * begin with another constant's value: LAYERED_BASE "layer_2" starts with LAYERED_ITEM "layer_",
 * and CANNON_GEM_LIGHTBLUE starts with CANNON_GEM_. Values mix lowercase, capitalized and
 * camelCase styles, so each must be copied exactly as written. As consts, they are compiled into
 * each caller.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Used for storing ids of sprites used by different prefabs.
    /// </summary>
    public class SpriteId
    {
        /// <summary>
        /// FIELD is the bare hex_ prefix, and ENTER_FIELD_EDITOR begins with the same text.
        /// </summary>
        public const string FIELD = "hex_";
        public const string EXIT_FIELD = "exit";
        public const string ENTER_FIELD_EDITOR = "hex_entrance";
        /// <summary>
        /// An alias: it always has the same value as ENTER_FIELD_EDITOR, so changing the entrance
        /// id changes this id as well.
        /// </summary>
        public const string SPAWN_CLIMBER_FIELD_EDITOR = ENTER_FIELD_EDITOR;

        public const string BOMB = "bomb";
        public const string BOMB_DRONE_ = "bomb_drone_";
        public const string BULLET = "bullet";
        public const string RAINBOW = "rainbow";
        public const string DOUBLE_BOMB = "doublebomb";
        public const string RAIN_BOMB = "rainbomb";
        public const string RAIN_BULLET = "rainbullet";
        public const string BULLET_BOMB = "bulletbomb";
        public const string DOUBLE_RAINBOW = "doublerainbow";
        public const string BULLET_STAR = "bulletstar";
        /// <summary>
        /// LAYERED_BASE below begins with this value.
        /// </summary>
        public const string LAYERED_ITEM = "layer_";
        public const string IRON_WALL = "iron_wall_";
        public const string DIRT_ITEM = "dirt_";
        /// <summary>
        /// The three dropping ids differ only in their final digit.
        /// </summary>
        public const string DROPPING_1_ITEM = "drop1";
        public const string DROPPING_2_ITEM = "drop2";
        public const string DROPPING_3_ITEM = "drop3";
        public const string DROPPABLE_SPAWNER = "droppable_spawner";
        public const string VISIBLE_DROPPABLE_SPAWNER = "visible_droppable_spawner";
        public const string CAGED_COVER = "caged_";
        public const string CREATOR_FIELD = "creator_";
        public const string MAGNET_COVER = "magnet";
        public const string VIRAL_ITEM = "viral_";
        public const string VIRAL_FACTORY_ITEM = "chocolate_machine";
        /// <summary>
        /// The six gem colors here (blue, green, pink, lightblue, red, yellow) recur as the color
        /// suffixes of the climber, question, chest and key groups below.
        /// </summary>
        public const string RANDOM_GEM = "random_color";
        public const string BLUE_GEM = "blue";
        public const string GREEN_GEM = "green";
        public const string PINK_GEM = "pink";
        public const string LIGHTBLUE_GEM = "lightblue";
        public const string RED_GEM = "red";
        public const string YELLOW_GEM = "yellow";
        public const string GLUE = "glue";
        public const string WINDOW = "window";
        /// <summary>
        /// Uses camelCase, unlike the snake_case WINDOW family nearby.
        /// </summary>
        public const string INVISIBLE_WINDOW = "invisibleWindow";
        public const string BLOCKER = "blocker";
        public const string IRON_BLOCKER = "iron_blocker";
        public const string SPAWNER = "spawner";
        public const string VISIBLE_SPAWNER = "visibleSpawner";
        public const string EMPTY = "empty";
        public const string LAYERED_BASE = "layer_2";
        public const string PORTAL_ENTRANCE = "portal_entrance";
        public const string PORTAL_EXIT = "portal_exit";

        /// <summary>
        /// The climber ids are capitalized and include Orange, which the gem ids above do not.
        /// </summary>
        public const string CLIMBER_BLUE = "Climber_Blue";
        public const string CLIMBER_GREEN = "Climber_Green";
        public const string CLIMBER_LIGHTBLUE = "Climber_LightBlue";
        public const string CLIMBER_PINK = "Climber_Pink";
        public const string CLIMBER_RED = "Climber_Red";
        public const string CLIMBER_YELLOW = "Climber_Yellow";
        public const string CLIMBER_ORANGE = "Climber_Orange";
        public const string CLIMBER_RANDOM = "Climber_Random";

        /// <summary>
        /// The cannon ids end in an underscore; CANNON_GEM_LIGHTBLUE starts with CANNON_GEM_'s
        /// value.
        /// </summary>
        public const string CANNON_FIXED = "cannon_fixed_";
        public const string CANNON_ROTATING = "cannon_rotating_";
        public const string CANNON_GEM_LIGHTBLUE = "cannon_gem_lightblue_";
        public const string CANNON_GEM_ = "cannon_gem_";

        /// <summary>
        /// Each numbered wheel id starts with WHEEL's value followed by an underscore.
        /// </summary>
        public const string WHEEL = "Wheel";
        public const string WHEEL_4GEM = "Wheel_4Gem";
        public const string WHEEL_5GEM = "Wheel_5Gem";
        public const string WHEEL_6GEM = "Wheel_6Gem";

        /// <summary>
        /// Only the first letter of the question ids is capitalized; the color part is lowercase,
        /// matching the gem ids.
        /// </summary>
        public const string QUESTION_BLUE = "Question_blue";
        public const string QUESTION_GREEN = "Question_green";
        public const string QUESTION_LIGHTBLUE = "Question_lightblue";
        public const string QUESTION_PINK = "Question_pink";
        public const string QUESTION_RED = "Question_red";
        public const string QUESTION_YELLOW = "Question_yellow";
        public const string QUESTION_RANDOM = "Question_random";

        public const string RANDOM = "random";

        public const string SPIDER_CAGE = "spider_caged_";
        /// <summary>
        /// The value shares no text with the constant's name, so search by the value when tracing
        /// this sprite.
        /// </summary>
        public const string ATTACK_DRONE = "black";

        public const string MARMALADE = "marmalade_";

        public const string KEY_ITEM = "key";
        public const string ZOMBIE_DRONE = "zombie";

        public const string VENDING_MACHINE = "vending_machine";
        /// <summary>
        /// Starts with VENDING_MACHINE's value.
        /// </summary>
        public const string VENDING_MACHINE_GLASS = "vending_machine_glass";

        /// <summary>
        /// The chest ids are capitalized and have no random variant, unlike the key group that
        /// follows.
        /// </summary>
        public const string CHEST_BACKGROUND = "Chest_BG";
        public const string CHEST_HITPOINTS = "Chest_Lock_Lvl";
        public const string CHEST_BLUE = "Chest_Blue";
        public const string CHEST_GREEN = "Chest_Green";
        public const string CHEST_LIGHTBLUE = "Chest_LightBlue";
        public const string CHEST_PINK = "Chest_Pink";
        public const string CHEST_RED = "Chest_Red";
        public const string CHEST_YELLOW = "Chest_Yellow";

        public const string KEY_BLUE = "key_blue";
        public const string KEY_GREEN = "key_green";
        public const string KEY_LIGHTBLUE = "key_lightblue";
        public const string KEY_PINK = "key_pink";
        public const string KEY_RED = "key_red";
        public const string KEY_YELLOW = "key_yellow";
        public const string KEY_RANDOM = "key_random";

        /// <summary>
        /// Another trio of ids that end in an underscore.
        /// </summary>
        public const string WARP_FIELD = "warp_field_";
        public const string CONVEYOR_PLATFORM = "conveyor_platform_";
        public const string CONVEYOR_GAP = "conveyor_gap_";

        /// <summary>
        /// All converter ids start with CONVERTER's value.
        /// </summary>
        public const string CONVERTER = "converter";
        public const string CONVERTER_BOMB = "converter_bomb";
        public const string CONVERTER_BULLET = "converter_bullet";
        public const string CONVERTER_CANNON_GEM = "converter_cannon_gem";
        public const string CONVERTER_DIRT = "converter_dirt";
        public const string CONVERTER_QUESTION = "converter_question";
        public const string CONVERTER_NORMAL = "converter_normal";
        public const string CONVERTER_RAINBOW = "converter_rainbow";
        public const string CONVERTER_RANDOM_SUPER = "converter_random_super";

        public const string RANDOM_SUPERDRONE = "randomsuperdrone";
        /// <summary>
        /// The camouflage key and field ids both start with CAMOUFLAGE's value.
        /// </summary>
        public const string CAMOUFLAGE = "camouflage";
        public const string CAMOUFLAGE_KEY = "camouflage_key";
        public const string CAMOUFLAGE_FIELD = "camouflage_field";

    }
}
