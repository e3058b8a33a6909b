/*
 * Maps each color id to a display color, a sprite name and a numeric string code, and offers a
 * rotated ordering of the ids. The constructor walks every ColorId in the order
 * EnumUtils.GetValues returns and numbers them from zero. Each id is stored under that number in
 * one map, and under COLOR plus the number in the reverse map. The lookup methods only index these
 * dictionaries, so an id or code missing from them throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils;
using SolvovioColor = Alsanor.Futurama.FuturamaColor;

namespace Alsanor.Solvovio
{
    public class Colors : IColors
    {
        public const string COLOR = "Color";
        /// <summary>
        /// All enum values in the order the constructor numbered them; GetColorIds rotates over
        /// this list.
        /// </summary>
        readonly IList<ColorId> _colorIds;
        readonly IDictionary<ColorId, string> _idCodeMap = new Dictionary<ColorId, string>();
        readonly IDictionary<string, ColorId> _codeIdMap = new Dictionary<string, ColorId>();

        /// <summary>
        /// Every non-playable id maps to white, so all ids resolve to some color.
        /// </summary>
        readonly IDictionary<ColorId, Color> _colorMap = new Dictionary<ColorId, Color>
        {
            { ColorId.Color0, SolvovioColor.LIGHT_BLUE },
            { ColorId.Color1, SolvovioColor.PINK },
            { ColorId.Color2, SolvovioColor.YELLOW },
            { ColorId.Color3, SolvovioColor.RED },
            { ColorId.Color4, SolvovioColor.BLUE },
            { ColorId.Color5, SolvovioColor.GREEN },
            { ColorId.None, SolvovioColor.WHITE },
            { ColorId.Random, SolvovioColor.WHITE },
            { ColorId.Attack, SolvovioColor.WHITE },
            { ColorId.Zombie, SolvovioColor.WHITE },
            { ColorId.Camouflage, SolvovioColor.WHITE }
        };

        readonly IDictionary<ColorId, string> _spriteMap = new Dictionary<ColorId, string>
        {
            { ColorId.Color0, "lightblue" },
            { ColorId.Color1, "pink" },
            { ColorId.Color2, "yellow" },
            { ColorId.Color3, "red" },
            { ColorId.Color4, "blue" },
            { ColorId.Color5, "green" },
            { ColorId.None, string.Empty },
            { ColorId.Random, "random" },
            { ColorId.Attack, "black" },
            { ColorId.Zombie, "zombie" },
            { ColorId.Camouflage, "camouflage" }
        };

        public Colors()
        {
            // Codes depend on enum order; reordering ColorId changes every code and every key in
            // the reverse map.
            _colorIds = new List<ColorId >(EnumUtils.GetValues<ColorId>());
            var val = 0;
            foreach (var id in _colorIds)
            {
                string code = val.ToString();
                _idCodeMap[id] = code;
                // The reverse key carries the prefix, so GetColorCode returns a code such as "3"
                // while GetColorId expects "Color3".
                _codeIdMap[COLOR + code] = id;
                val++;
            }
            
            // The six playable colors only; None, Random, Attack, Zombie and Camouflage are left
            // out.
            allColors = new List<ColorId> {
                ColorId.Color0,
                ColorId.Color1,
                ColorId.Color2,
                ColorId.Color3,
                ColorId.Color4,
                ColorId.Color5
            };
        }

        public IList<ColorId> allColors { get; private set; }

        public Color GetColor(ColorId id)
        {
            return _colorMap[id];
        }

        public string GetColorCode(ColorId id)
        {
            return _idCodeMap[id];
        }

        public ColorId GetColorId(string code)
        {
            return _codeIdMap[code];
        }

        public string GetSpriteId(ColorId id)
        {
            return _spriteMap[id];
        }

        /// <summary>
        /// Returns Count-1 ids starting at startId and wrapping around, never including the last id
        /// in the list. With five ids and startId at index 2 it returns indices 2, 3, 0, 1. startId
        /// must be in the list.
        /// </summary>
        public IList<ColorId> GetColorIds(ColorId startId)
        {
            var start = _colorIds.IndexOf(startId);
            var colorIds = new List<ColorId>();
            for (var i = 0; i < _colorIds.Count - 1; i++) {
                // Modulo Count-1 keeps the last index out; if startId is itself the last id, the
                // sequence starts from index 0.
                var index = (i + start) % (_colorIds.Count - 1);
                var curColorId = _colorIds [index];
                colorIds.Add(curColorId);
            }
            return colorIds;
        }
    }
}
