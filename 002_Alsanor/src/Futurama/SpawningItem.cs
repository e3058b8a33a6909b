/*
 * Describes one item type a spawner can produce, with its weight, hitpoints and a running weight
 * total. It is read from and written back to a compact JSON node with keys t, hp and p. Update
 * parses the type name and accepts it only when the type has an entry in the itemTypes symbol
 * table.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class SpawningItem
    {
        public SpawningItemType type;
        public int probability;
        public int hitpoints;
        public ColorId color;
        public string configItemType;
        public const string TYPE_KEY = "t";
        public const string HITPOINTS_KEY = "hp";
        public const string PROBABILITY_KEY = "p";
        /// <summary>
        /// Sum of this item's probability and those of the items updated before it in the same
        /// chain; only Update sets it.
        /// </summary>
        public int accumulatedProbability;

        public SpawningItem ()
        {
            // Hitpoints start at 1 and color at Random; Update overwrites hitpoints but never
            // color.
            hitpoints = 1;
            color = ColorId.Random;
        }

        /// <summary>
        /// Maps each accepted type to the symbol stored in configItemType; Update skips any type
        /// without an entry here.
        /// </summary>
        public static Dictionary<SpawningItemType, string> itemTypes = new Dictionary<SpawningItemType, string> () {
            { SpawningItemType.Normal,       "*" },
            { SpawningItemType.Bullet,       "s" },
            { SpawningItemType.Bomb,         "b" },
            { SpawningItemType.Rainbow,      "r" },
            { SpawningItemType.BulletStar,   "S" },
            { SpawningItemType.BulletBomb,   "Z" },
            { SpawningItemType.DoubleBomb,   "B" },
            { SpawningItemType.RainBomb,     "Y" },
            { SpawningItemType.RainBullet,   "X" },
            { SpawningItemType.DoubleRainbow,"R" },
            { SpawningItemType.Layered,      "=" },
            { SpawningItemType.IronLayered,  "I" },
            { SpawningItemType.Cage,         "#" },
            { SpawningItemType.Spider,       "~" },
            { SpawningItemType.Viral,        "V" },
            { SpawningItemType.Dirt,         "d" },
            { SpawningItemType.Climber,      "c" },
            { SpawningItemType.CannonGem,    "g" },
            { SpawningItemType.Ingredient1,  "!" },
            { SpawningItemType.Ingredient2,  "|" },
            { SpawningItemType.Ingredient3,  ":" },
            { SpawningItemType.AttackDrone,  "A" },
            { SpawningItemType.Key,          "k" },
            { SpawningItemType.Marmalade,    "m" },
            { SpawningItemType.BombDrone,    "@" },
            { SpawningItemType.CamouflageKey,"$" },
        };

        /// <summary>
        /// Returns the running probability total, unchanged when the type has no symbol and
        /// otherwise increased by this item's p. Example: starting from 0, items with p 30 and 50
        /// return 30 and then 80, and store those totals as accumulatedProbability.
        /// </summary>
        public int Update (JSONNode data, int cummulativeProbablility)
        {
            var typeName = data.GetString ("t");

            var newType = EnumUtils.ParseEnum<SpawningItemType> (typeName);

            var newItemType = string.Empty;
            // On a miss every field keeps its earlier value.
            if (itemTypes.TryGetValue (newType, out newItemType)) {

                /* only add an item spawner if its config value can be mapped */

                type = newType;
                configItemType = newItemType;
                probability = data.GetInt ("p");
                hitpoints = data.GetInt (HITPOINTS_KEY);
                cummulativeProbablility += probability;
                accumulatedProbability = cummulativeProbablility;
            }

            return cummulativeProbablility;
        }

        public Dictionary<string, object> Serialize ()
        {
            // Writes the enum name under t, not the itemTypes symbol, using the same keys Update
            // reads; color and accumulatedProbability are not written.
            var serialization = new Dictionary<string, object> ();

            serialization.Add ("t", type.ToString ());
            serialization.Add (HITPOINTS_KEY, hitpoints);
            serialization.Add ("p", probability);

            return serialization;
        }

        public override string ToString ()
        {
            return string.Format ("[SpawningItem] type {0} probability {1} hitpoints {2} color {3} configItemType {4}",
                type, probability, hitpoints, color, configItemType
            );
        }
    }
}
