/*
 * Tallies collected items per item type and per color in two dictionaries, which the two read
 * properties expose directly. Both additions and reads pass the key through EnsureValue with 0
 * before indexing. The list overload sums the single-color counts.
 */
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class RoundStats : IRoundStats
    {
        public RoundStats()
        {
        }

        /// <summary>
        /// Returns the internal dictionary itself, so callers see later counts and any edits they
        /// make change the stored tallies.
        /// </summary>
        public IDictionary<ColorId, int> colorsCollected
        {
            get { return _colors; }
        }

        public IDictionary<ItemTypeId, int> typesCollected
        {
            get { return _types; }
        }

        public void AddCollectedItems(ItemTypeId type, int num = 1)
        {
            AddCollectedCount(_types, type, num);
        }

        public void AddCollectedColors(ColorId color, int num = 1)
        {
            AddCollectedCount(_colors, color, num);
        }

        public int GetAmountCollected(ItemTypeId type)
        {
            return GetCollectedCount(_types, type);
        }

        public int GetAmountCollected(ColorId color)
        {
            return GetCollectedCount(_colors, color);
        }
        
        /// <summary>
        /// An empty list gives 0, and a color listed twice is counted twice. For example, [c, c]
        /// with 3 collected for c returns 6.
        /// </summary>
        public int GetAmountCollected (IList<ColorId> colors)
        {
            int amount = 0;
            
            foreach (var color in colors)
            {
                amount += GetAmountCollected(color);
            }

            return amount;
        }

        /// <summary>
        /// There is no sign check: a negative value lowers the tally, so 5 plus -2 gives 3.
        /// </summary>
        private void AddCollectedCount<T>(IDictionary<T, int> dict, T key, int value)
        {
            dict.EnsureValue(key, 0);
            dict[key] += value;
        }

        private int GetCollectedCount<T>(IDictionary<T, int> dict, T key)
        {
            dict.EnsureValue(key, 0);

            return dict[key];
        }

        private IDictionary<ColorId, int> _colors = new Dictionary<ColorId, int>();
        private IDictionary<ItemTypeId, int> _types = new Dictionary<ItemTypeId, int>();
    }
}
