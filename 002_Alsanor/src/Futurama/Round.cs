/*
 * Holds per-round gameplay state and makes weighted random selections for spawning. Color spawn
 * weights are stored raw and also as a filtered copy with excluded colors removed. Assigning the
 * weights or changing the exclusion list rebuilds that copy, and GetRandomColor draws from it.
 * Minimum special lengths are kept per item type, and specialMinLength reports the smallest one.
 * Draws depend on SeededRandom's state.
 */
using System;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class Round : IRound
    {
        public Round()
        {
        }

        [Inject] public ILevel level { get; set; }

        public bool createSuperGems { get; set; }
        
        public int maxMoves { get; set; }
        public int moves { get; set; }

        public int lastHurrahMovesPlaced { get; set; }

        public int cascades { get; set; }

        public int comboMinLength { get; set; }

        /// <summary>
        /// Returns the smallest configured special length across all types. For example, lengths 4
        /// and 5 give 4. With none set, the result stays int.MaxValue.
        /// </summary>
        public int specialMinLength
        {
            get
            {
                int length = int.MaxValue;

                foreach (var entry in _specialMinLengths)
                {
                    length = Math.Min(length, entry.Value);
                }

                return length;
            }
        }

        public int bombExplosions { get; set; }

        public GameMode gameMode { get; set; }
        public PhaseType pausedPhase { get; set; }
        public int pauseCounter { get; set; }

        public bool pausedHint { get; set; }

        public bool showHint { get; set; }
        public bool canReshuffle { get; set; }
        public int illegalMoves { get; set; }
        public LastActionType lastActionType { get; set; }
        public PlayerTypeId currentPlayerType { get; set; }

        public bool shouldSwitchPlayer { get; set; }
        public bool executedPostMoveActions { get; set; }

        public IList<ColorId> colorOrder { get; set; }

        /// <summary>
        /// Reads return the filtered dictionary. Assignment keeps the given dictionary by reference
        /// and rebuilds the filtered copy, so later edits to the assigned dictionary show up only
        /// after the next rebuild.
        /// </summary>
        public IDictionary<ColorId, int> colorSpawnPercentages
        {
            get { return _filteredColorSpawnPercentages; }
            set
            {
                _colorSpawnPercentages = value;
                ApplyColorFilter();
            }
        }

        public void SetSpecialLength(ItemTypeId typeId, int length)
        {
            _specialMinLengths[typeId] = length;
        }

        /// <summary>
        /// Uses the dictionary indexer, so asking for a type never passed to SetSpecialLength
        /// throws KeyNotFoundException.
        /// </summary>
        public int GetSpecialLength(ItemTypeId typeId)
        {
            return _specialMinLengths[typeId];
        }

        /// <summary>
        /// Uses the real weights and falls back to "color1" when no entry is chosen.
        /// </summary>
        public string GetRandomItem(IDictionary<string, int> spawnPercentages)
        {
            return GetRandomItem(spawnPercentages, "color1", false);
        }

        /// <summary>
        /// Draws from the filtered weights. ColorId.None comes back when nothing is chosen, for
        /// example when every color is excluded.
        /// </summary>
        public ColorId GetRandomColor(bool ignorePercentages)
        {
            return GetRandomItem(colorSpawnPercentages, ColorId.None, ignorePercentages);
        }

        /// <summary>
        /// Retrieve the randomly selected item id according to the spawn percentages configured
        /// </summary>
        /// <returns>The random item.</returns>
        public T GetRandomItem<T>(IDictionary<T, int> spawnPercentages, T defaultValue, bool ignorePercentages)
        {
            // Picks by cumulative weight. With weights A=50, B=30 and C=20, the total is 100; a
            // draw of 65 passes A's bound of 50 and falls under B's bound of 80, so B wins. If no
            // bound exceeds the draw, as with all weights zero and a non-negative draw, the
            // default is returned. Both loops depend on the dictionary enumerating in the same
            // order.
            T result = defaultValue;
            int totalSpawnPercentage = 0;

            foreach (KeyValuePair<T, int> _spawnPercentage in spawnPercentages)
            {
                totalSpawnPercentage += GetPercentage(_spawnPercentage.Value, ignorePercentages);
            }

            int randomNumber = SeededRandom.NextInt(totalSpawnPercentage);
            int upperChance = 0;

            foreach (KeyValuePair<T, int> _spawnPercentage in spawnPercentages)
            {
                upperChance += GetPercentage(_spawnPercentage.Value, ignorePercentages);

                if (randomNumber < upperChance)
                {
                    result = _spawnPercentage.Key;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// With ignorePercentages set, each nonzero weight counts as 1 and zero stays 0. So {A:70,
        /// B:30, C:0} becomes a uniform choice between A and B, with C still excluded.
        /// </summary>
        private int GetPercentage(int value, bool ignorePercentages)
        {
            return ignorePercentages && value != 0 ? 1 : value;
        }

        /// <summary>
        /// Duplicates are stored. Because List.Remove drops only one occurrence, a color added
        /// twice needs two RemoveExcludeColor calls before it can spawn again.
        /// </summary>
        public void AddExcludesColor(ColorId id)
        {
            _excludedColors.Add(id);
            ApplyColorFilter();
        }

        public void RemoveExcludeColor(ColorId id)
        {
            _excludedColors.Remove(id);
            ApplyColorFilter();
        }

        public void ClearExcludedColors()
        {
            _excludedColors.Clear();
            ApplyColorFilter();
        }

        /// <summary>
        /// Builds a fresh dictionary on each call, so a reference obtained earlier from
        /// colorSpawnPercentages keeps the old contents.
        /// </summary>
        private void ApplyColorFilter()
        {
            if (_excludedColors != null)
            {
                _filteredColorSpawnPercentages = new Dictionary<ColorId, int>();
                foreach (KeyValuePair<ColorId, int> kvp in _colorSpawnPercentages)
                {
                    if (!_excludedColors.Contains(kvp.Key))
                    {
                        _filteredColorSpawnPercentages.Add(kvp);
                    }
                }
            }
            else
            {
                _filteredColorSpawnPercentages = _colorSpawnPercentages;
            }
        }

        /// <summary>
        /// Holds the raw weights as last assigned, so exclusions can be lifted and reapplied.
        /// </summary>
        private IDictionary<ColorId, int> _colorSpawnPercentages = new Dictionary<ColorId, int>();
        private IDictionary<ColorId, int> _filteredColorSpawnPercentages = new Dictionary<ColorId, int>();
        /// <summary>
        /// Per-type minimum lengths read by specialMinLength and GetSpecialLength.
        /// </summary>
        private IDictionary<ItemTypeId, int> _specialMinLengths = new Dictionary<ItemTypeId, int>();
        private List<ColorId> _excludedColors = new List<ColorId>();
    }
}
