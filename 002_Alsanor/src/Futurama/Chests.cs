/*
 * Init scans the Covers layer for unlockable chests and builds two tables keyed by color. One
 * table holds the highest hitpoints found among chests of each color. The other counts, per color,
 * the items that can unlock and that sit on the Items layer at a chest's cell. Each chest must
 * carry color, hitpoints and board position components.
 */
using System;
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class Chests : IChests
    {
        public Chests()
        {
        }

        public Dictionary<ColorId, int> chestHitpointsOnTheBoard { get; private set; }
        public Dictionary<ColorId, int> lockedKeys { get; private set; }

        public void Init(IBoard board)
        {
            // Both tables are replaced, so calling Init again rebuilds them from the current
            // board.
            chestHitpointsOnTheBoard = new Dictionary<ColorId, int>();
            lockedKeys = new Dictionary<ColorId, int>();
            var chests = board.FindItemsWithComponent(LayerId.Covers, CId.Unlockable);
            foreach (var chest in chests)
            {   
                var chestColor = chest.GetComponent<ItemColor>(CId.ItemColor).id;
                var hp = chest.GetComponent<Hitpoints>(CId.Hitpoints).amount;

                if (!chestHitpointsOnTheBoard.ContainsKey(chestColor))
                {
                    chestHitpointsOnTheBoard.Add(chestColor, hp);
                }
                else
                {
                    // Duplicate colors keep the maximum: red chests with 3 and 5 hitpoints give 5.
                    chestHitpointsOnTheBoard[chestColor] = Math.Max(chestHitpointsOnTheBoard[chestColor], hp);
                }

                var chestIndex = chest.GetComponent<BoardPosition>(CId.BoardPosition).index;
                var itemOnChest = board.GetItemAt(LayerId.Items, chestIndex);
                // An empty cell yields the placeholder, which fails both tests, so it is skipped.
                if (itemOnChest.HasComponent(CId.Unlocking) && itemOnChest.HasComponent(CId.ItemColor))
                {
                    var key = itemOnChest.GetComponent<ItemColor>(CId.ItemColor).id;

                    if (lockedKeys.ContainsKey(key))
                    {
                        lockedKeys[key]++;
                    }
                    else
                    {
                        lockedKeys.Add(key, 1);
                    }
                }
            }
        }
    }
}
