/*
 * Round statistics keyed by ColorId and ItemTypeId; both Add methods default num to 1, and
 * GetAmountCollected reads one type, one color or a list of colors.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IRoundStats
    {
        IDictionary<ColorId, int> colorsCollected { get; }
        IDictionary<ItemTypeId, int> typesCollected { get; }

        void AddCollectedItems(ItemTypeId type, int num = 1);
        void AddCollectedColors(ColorId color, int num = 1);

        int GetAmountCollected(ItemTypeId type);
        int GetAmountCollected(ColorId color);
        int GetAmountCollected(IList<ColorId> colors);
    }
}
