/*
 * Counts items by string key. Unknown keys read as 0, AddItem increments and RemoveItem
 * decrements.
 */
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class ItemCounter : IItemCounter
    {

        public const string KEY_FORMAT = "{0}_{1}";

        public ItemCounter()
        {
            itemCounts = new Dictionary<string, int>();
        }

        public Dictionary<string, int> itemCounts { get; private set; }

        public int this[string itemType]
        {
            get
            {
                if (!itemCounts.ContainsKey(itemType))
                {
                    // Keys never added read as 0 without being inserted.
                    return 0;
                }
                return itemCounts[itemType];
            }
        }

        public void AddItem(string itemType)
        {
            itemCounts.EnsureValue(itemType, 0);
            itemCounts[itemType]++;
        }

        public void RemoveItem(string itemType)
        {
            // Unknown keys are ignored. There is no floor, so repeated removals can drive a count
            // below zero.
            if (itemCounts.ContainsKey(itemType))
            {
                itemCounts[itemType]--;
            }
        }
    }
}
