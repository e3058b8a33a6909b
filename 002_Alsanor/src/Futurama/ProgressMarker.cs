/*
 * Short marker strings for player progress, plus helpers that pick the marker for a boost at each
 * stage: introduced, unlocked and gifted. The helpers cover different sets of boosts: only three
 * boost types have an introduction marker, while unlock and gift markers exist for six. Any other
 * boost type gets string.Empty. Callers need to handle that result separately from a real marker.
 */
namespace Alsanor.Futurama
{
	/// <summary>
	/// Markers are compared by value, not by constant name, so every value must stay distinct from
	/// the others; changing a value makes it a different marker.
	/// </summary>
	public class ProgressMarker
	{
        /// <summary>
        /// None is the only marker here whose value is empty.
        /// </summary>
        public const string None = "";
        public const string COMPANION_PRECHARGE_INTRODUCED = "CompPrechIn";
        public const string SPAWN_BULLET_BOMB_RAINBOW_INTRODUCED = "SpawnBBRIn";
        public const string COLOR_SORT_INTRODUCED = "ColSortIn";
        public const string COMPANION_PRECHARGE_UNLOCKED = "CompPrechUnl";
        public const string SPAWN_BULLET_BOMB_RAINBOW_UNLOCKED = "SpawnBBRUnl";
        public const string COLOR_SORT_UNLOCKED = "ColSortUnl";
        public const string TILE_CLEAR_UNLOCKED = "TiClUn";
        public const string HAILSTORM_UNLOCKED = "HailSUn";
        public const string SUPER_DRONE_DELIVERY_UNLOCKED = "SupDDUn";
        public const string COMPANION_PRECHARGE_GIFTED = "CompPrechGi";
        public const string SPAWN_BULLET_BOMB_RAINBOW_GIFTED = "SpawnBBRGi";
        public const string COLOR_SORT_GIFTED = "ColSortGi";
        public const string TILE_CLEAR_GIFTED = "TiClUnGi";
        public const string HAILSTORM_GIFTED = "HailSGi";
        public const string SUPER_DRONE_DELIVERY_GIFTED = "SupDDGi";

        /// <summary>
        ///     Marker to indicate that the player has acknowledged the disabling of the story sequences and does not have to be asked again
        /// </summary>
        public const string SHOWED_DISABLE_STORY = "DisStoryPop";
        /// <summary>
        /// The only value here written in lowercase.
        /// </summary>
        public const string FINISHED_MARKER = "finished";
	}

    public static class ProgressMarkerHelper
    {
        /// <summary>
        /// Only PrechargeCompanion, SuperDroneBulletBombRainbow and ColorSort have an introduction
        /// marker; TileClear, Hailstorm and SuperDroneDelivery fall to the default here.
        /// </summary>
        public static string GetMarkerForBoostIntroduction(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.PrechargeCompanion:
                    return ProgressMarker.COMPANION_PRECHARGE_INTRODUCED;
                case BoostType.SuperDroneBulletBombRainbow:
                    return ProgressMarker.SPAWN_BULLET_BOMB_RAINBOW_INTRODUCED;
                case BoostType.ColorSort:
                    return ProgressMarker.COLOR_SORT_INTRODUCED;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Covers the same six boost types as GetMarkerForBoostGifted; a new boost needs a case in
        /// each helper that should know it.
        /// </summary>
        public static string GetMarkerForBoostUnlocked(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.PrechargeCompanion:
                    return ProgressMarker.COMPANION_PRECHARGE_UNLOCKED;
                case BoostType.SuperDroneBulletBombRainbow:
                    return ProgressMarker.SPAWN_BULLET_BOMB_RAINBOW_UNLOCKED;
                case BoostType.ColorSort:
                    return ProgressMarker.COLOR_SORT_UNLOCKED;
                case BoostType.TileClear:
                    return ProgressMarker.TILE_CLEAR_UNLOCKED;
                case BoostType.Hailstorm:
                    return ProgressMarker.HAILSTORM_UNLOCKED;
                case BoostType.SuperDroneDelivery:
                    return ProgressMarker.SUPER_DRONE_DELIVERY_UNLOCKED;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Mirrors GetMarkerForBoostUnlocked case for case, but returns the gifted markers.
        /// </summary>
        public static string GetMarkerForBoostGifted(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.PrechargeCompanion:
                    return ProgressMarker.COMPANION_PRECHARGE_GIFTED;
                case BoostType.SuperDroneBulletBombRainbow:
                    return ProgressMarker.SPAWN_BULLET_BOMB_RAINBOW_GIFTED;
                case BoostType.ColorSort:
                    return ProgressMarker.COLOR_SORT_GIFTED;
                case BoostType.TileClear:
                    return ProgressMarker.TILE_CLEAR_GIFTED;
                case BoostType.Hailstorm:
                    return ProgressMarker.HAILSTORM_GIFTED;
                case BoostType.SuperDroneDelivery:
                    return ProgressMarker.SUPER_DRONE_DELIVERY_GIFTED;
                default:
                    return string.Empty;
            }
        }
    }
}
