/*
 * Resource path strings for game prefabs, UI prefabs and graphics, kept in one place so callers
 * refer to a name rather than a literal. Paths are relative and case-sensitive to the asset layout
 * under Prefabs and Graphics. Entries ending in {0} are format patterns; CharacterSpriteAssetPath
 * is the one helper here that fills such a pattern. Being const, the values are copied into each
 * caller when it is compiled, so changing one requires recompiling its users.
 */
namespace Alsanor.Futurama
{
    public class PrefabAssetPath
    {
        /// <summary>
        /// An instance holds no state; every member is const or static.
        /// </summary>
        public PrefabAssetPath() { }

        /// <summary>
        /// Board item prefabs sit under Prefabs/Game/Items. Each value must name an existing asset
        /// exactly, including the Prefab suffix where it has one.
        /// </summary>
        public const string GAME = "Prefabs/Game/Game";
        public const string BOARD = "Prefabs/Game/Board";
        public const string STATIC_BOARD_ITEM = "Prefabs/Game/Items/StaticBoardItem";
        public const string BOARD_ITEM_NORMAL = "Prefabs/Game/Items/NormalGemPrefab";
        public const string BOARD_ITEM_WINDOW = "Prefabs/Game/Items/WindowPrefab";
        public const string BOARD_ITEM_SPAWNER = "Prefabs/Game/Items/SpawnerPrefab";
        public const string PORTAL_ENTRANCE = "Prefabs/Game/Items/PortalEntrancePrefab";
        public const string PORTAL_EXIT = "Prefabs/Game/Items/PortalExitPrefab";
        public const string BOARD_ITEM_BOMB = "Prefabs/Game/Items/BombPrefab";
        public const string BOARD_ITEM_BOMB_DRONE = "Prefabs/Game/Items/BombDronePrefab";
        public const string BOARD_ITEM_DOUBLE_BOMB = "Prefabs/Game/Items/DoubleBombPrefab";
        public const string BOARD_ITEM_BULLET = "Prefabs/Game/Items/BulletPrefab";
        public const string BOARD_ITEM_BULLETSTAR = "Prefabs/Game/Items/BulletStarPrefab";
        public const string BOARD_ITEM_BULLETBOMB = "Prefabs/Game/Items/BulletBombPrefab";
        public const string BOARD_ITEM_RAINBOW = "Prefabs/Game/Items/RainbowPrefab";
        public const string BOARD_ITEM_RAINBOW_BOMB = "Prefabs/Game/Items/RainbowBombPrefab";
        public const string BOARD_ITEM_RAINBOW_BULLET = "Prefabs/Game/Items/RainbowBulletPrefab";
        public const string BOARD_ITEM_DOUBLE_RAINBOW = "Prefabs/Game/Items/DoubleRainbowPrefab";
        /// <summary>
        /// The asset name differs from the constant's name; when tracing, search by the value.
        /// </summary>
        public const string BOARD_ITEM_LAYERED_ITEM = "Prefabs/Game/Items/FishcanPrefab";
        public const string BOARD_ITEM_IRON_WALL = "Prefabs/Game/Items/IronWallPrefab";
        public const string BOARD_ITEM_IRON_BLOCKER = "Prefabs/Game/Items/IronBlockerPrefab";
        public const string BOARD_ITEM_CAGED_ITEM = "Prefabs/Game/Items/CagedItemPrefab";
        public const string BOARD_ITEM_VIRAL_ITEM = "Prefabs/Game/Items/ViralItemPrefab";
        public const string BOARD_ITEM_DIRT = "Prefabs/Game/Items/DirtPrefab";
        public const string BOARD_ITEM_BACKGROUND_FIELD = "Prefabs/Game/Items/BackgroundFieldPrefab";
        /// <summary>
        /// Unlike most entries here, this value and several others (ExitField, ConveyorField,
        /// RustySphereboom) have no Prefab suffix, so check the exact asset name before editing.
        /// </summary>
        public const string BOARD_ITEM_DEFAULT_BACKGROUND_FIELD = "Prefabs/Game/Items/DefaultBackgroundField";
        public const string BOARD_ITEM_EXIT_FIELD = "Prefabs/Game/Items/ExitField";
        public const string BOARD_ITEM_CREATOR_FIELD = "Prefabs/Game/Items/CreatorFieldPrefab";
        public const string BOARD_ITEM_MAGNETCOVER = "Prefabs/Game/Items/MagnetCoverItemPrefab";
        public const string BOARD_ITEM_DROPPING = "Prefabs/Game/Items/DroppingItemPrefab";
        public const string BOARD_ITEM_COLUMN_BURSTER_EFFECT = "Prefabs/Game/Items/ColumnBursterEffectPrefab";
        /// <summary>
        /// Sits directly under Prefabs/Game rather than in the Items folder.
        /// </summary>
        public const string BOARD_ITEM_LAYER = "Prefabs/Game/BoardItemLayer";
        public const string BOARD_ITEM_CLIMBER = "Prefabs/Game/Items/ClimberPrefab";
        public const string BOARD_ITEM_CANNON = "Prefabs/Game/Items/CannonPrefab";
        public const string BOARD_ITEM_CANNON_GEM = "Prefabs/Game/Items/CannonGemPrefab";
        public const string BOARD_ITEM_WHEEL = "Prefabs/Game/Items/WheelPrefab";
        public const string BOARD_ITEM_INK_SPLASH = "Prefabs/Game/Items/InkSplashPrefab";
        public const string BOARD_ITEM_RUSTY_SPHEREBOOM = "Prefabs/Game/Items/RustySphereboom";
        public const string BOARD_ITEM_MARMALADE = "Prefabs/Game/Items/MarmaladePrefab";
        public const string BOARD_ITEM_CHEST = "Prefabs/Game/Items/ChestPrefab";
        public const string BOARD_ITEM_CAMOUFLAGE = "Prefabs/Game/Items/CamouflagePrefab";
        public const string BOARD_ITEM_CAMOUFLAGE_KEY = "Prefabs/Game/Items/CamouflageKeyPrefab";
        /// <summary>
        /// Boost views have their own Boosts folder.
        /// </summary>
        public const string BOOST_VIEW = "Prefabs/Game/Boosts/BoostView";
        public const string BOARD_ITEM_TUTORIAL_COVER = "Prefabs/Game/Items/TutorialCoverPrefab";
        public const string BOARD_ITEM_VIRAL_FACTORY = "Prefabs/Game/Items/ViralFactoryPrefab";
        public const string BOARD_ITEM_QUESTION = "Prefabs/Game/Items/QuestionPrefab";
        public const string BOARD_ITEM_KEY = "Prefabs/Game/Items/KeyPrefab";
        public const string BOARD_ITEM_ATTACK_DRONE = "Prefabs/Game/Items/AttackDronePrefab";
        public const string BOARD_ITEM_WARP_FIELD = "Prefabs/Game/Items/WarpFieldPrefab";
        public const string BOARD_ITEM_BLACK_HOLE = "Prefabs/Game/Items/BlackHolePrefab";
        public const string BOARD_ITEM_CONVEYOR_FIELD = "Prefabs/Game/Items/ConveyorField";
        public const string BOARD_ITEM_CONVEYOR_BLOCKER = "Prefabs/Game/Items/ConveyorBlockerPrefab";
        public const string BOARD_ITEM_CONVERTER = "Prefabs/Game/Items/ConverterPrefab";
        public const string BOARD_ITEM_ZOMBIE_DRONE = "Prefabs/Game/Items/ZombieDronePrefab";
        public const string BOARD_ITEM_VENDING_MACHINE = "Prefabs/Game/Items/VendingMachinePrefab";
        /// <summary>
        /// The companion prefabs live in the Items folder, next to the board items.
        /// </summary>
        public const string COMPANION_ITEM_COLOR_COLLECT = "Prefabs/Game/Items/CompanionColorCollectPrefab";
        public const string COMPANION_SNAKE = "Prefabs/Game/Items/SnakePrefab";
        public const string COMPANION_NIBBLONIAN = "Prefabs/Game/Items/NibblonianPrefab";

        /// <summary>
        /// These four are fixed paths; the entries that follow need a name substituted for {0}.
        /// </summary>
        public const string TOUCH_COLLIDER = "Prefabs/Game/TouchCollider";
        public const string COMPANION_VIEW = "Prefabs/UI/Companion";
        public const string TUTORIAL_UI_VIEW = "Prefabs/UI/TutorialUIScreen";
        public const string UI_SELECTOR_VIEW = "Prefabs/UI/Sidebar/LanguageSelector";
        /// <summary>
        /// A format pattern: string.Format with a pack name, for example "Gold", gives
        /// "Prefabs/UI/Collections/Gold".
        /// </summary>
        public const string UI_COLLECTIONS_CARD_PACK = "Prefabs/UI/Collections/{0}";

        /// <summary>
        /// CHARACTER and CHARACTER_IMAGE take the same argument, but one points under Prefabs and
        /// the other under Graphics.
        /// </summary>
        public const string CHARACTER = "Prefabs/Characters/{0}";
        public const string OBJECTIVE_ICON = "Prefabs/UI/Objectives/Icons/{0}";
        public const string BOOST_LARGE_ICON = "Prefabs/UI/Boosts/LargeIcons/{0}";
        /// <summary>
        /// Graphics paths point at image assets, not prefabs.
        /// </summary>
        public const string WORLD_THUMBNAIL = "Graphics/WorldThumbnails/{0}";
        public const string CHARACTER_IMAGE = "Graphics/Characters/{0}";

        /// <summary>
        /// Fills CHARACTER_IMAGE with character; for example, "Hero" gives
        /// "Graphics/Characters/Hero". The string is passed to string.Format as it is, so braces
        /// inside the name would be read as format items.
        /// </summary>
        public static string CharacterSpriteAssetPath(string character)
        {
            return string.Format(PrefabAssetPath.CHARACTER_IMAGE, character);
        }
    }
}
