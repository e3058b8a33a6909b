/*
 * Mutable per-round state: move counts, combo and special lengths, cascade and bomb counters,
 * pause and hint flags, color spawn weights and order, last action and current player. It also
 * offers random color and item picks and a set of excluded colors.
 */
using System.Collections.Generic;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public interface IRound
    {
        int maxMoves { get; set; }
        int moves { get; set; }
        int lastHurrahMovesPlaced { get; set; }

        /// <summary>
        /// comboMinLength is settable while specialMinLength is read-only; per-type lengths go
        /// through SetSpecialLength and GetSpecialLength.
        /// </summary>
        int comboMinLength { get; set; }
        int specialMinLength { get; }

        int cascades { get; set; }
        int bombExplosions { get; set; }

        GameMode gameMode { get; set;}
        PhaseType pausedPhase { get; set; }
        int pauseCounter { get; set; }
        bool pausedHint { get; set; }
        bool showHint { get; set; }
        bool canReshuffle { get; set; }

        int illegalMoves { get; set; }
        bool executedPostMoveActions { get; set; }
        IDictionary<ColorId, int> colorSpawnPercentages { get; set; }
        IList<ColorId> colorOrder { get; set; }

        LastActionType lastActionType { get; set; }
        PlayerTypeId currentPlayerType { get; set; }
        bool shouldSwitchPlayer { get; set; }

        void SetSpecialLength(ItemTypeId typeId, int length);
        int GetSpecialLength(ItemTypeId typeId);

        /// <summary>
        /// ignorePercentages is optional for colors; the generic GetRandomItem needs it passed
        /// explicitly, along with a defaultValue of the same type T.
        /// </summary>
        ColorId GetRandomColor(bool ignorePercentages = false);
        /// <summary>
        /// The string overload takes only the weight map.
        /// </summary>
        string GetRandomItem(IDictionary<string, int> spawnPercentages);
        T GetRandomItem<T>(IDictionary<T, int> spawnPercentages, T defaultValue, bool ignorePercentages);

        /// <summary>
        /// Excluded colors are added or removed one at a time, or cleared together.
        /// </summary>
        void AddExcludesColor(ColorId id);
        void RemoveExcludeColor(ColorId id);
        void ClearExcludedColors();
    }
}
