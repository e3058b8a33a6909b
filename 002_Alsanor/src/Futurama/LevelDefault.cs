/*
 * Default level settings and empty layer matrices, keyed by the same string names a level uses.
 * Values holds scalar defaults boxed as object: ints and one bool, which readers must unbox as
 * those exact types. Layers holds per-layer matrices under the names fields, items and covers.
 * readonly fixes only the references, so the dictionaries and matrices are shared, and any code
 * that alters them changes the defaults for every later reader.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;


namespace Alsanor.Futurama
{
	public class LevelDefault
	{
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>()
        {
            { "maxMoves",             0 },
            { "superMergingEnabled",  true },

            { "acsMin",               0 },
            { "acsMax",               0 },
            { "itemSpawnMax",         0 },
            { "itemSpawnMin",         0 },
            { "itemSpawnPercentages", 0 }
        };


        /// <summary>
        /// Every matrix is built with the arguments 7 and 11; colors uses '?' where the others use
        /// '-'. The fields layer has no connections entry, unlike items and covers.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, LevelMatrix>> Layers = new Dictionary<string, Dictionary<string, LevelMatrix>>()
        {
            {
                "fields", new Dictionary<string, LevelMatrix>()  
                {
                    { "types",       new LevelMatrix(7, 11, '-') },
                    { "hitpoints",   new LevelMatrix(7, 11, '-') },
                    { "options",     new LevelMatrix(7, 11, '-') },
                    { "colors",      new LevelMatrix(7, 11, '?') }
                }
            },

            {
                "items", new Dictionary<string, LevelMatrix>()  
                {
                    { "types",       new LevelMatrix(7, 11, '-') },
                    { "hitpoints",   new LevelMatrix(7, 11, '-') },
                    { "colors",      new LevelMatrix(7, 11, '?') },
                    { "options",     new LevelMatrix(7, 11, '-') },
                    { "connections", new LevelMatrix(7, 11, '-') }
                }
            },

            {
                "covers", new Dictionary<string, LevelMatrix>()  
                {
                    { "types",       new LevelMatrix(7, 11, '-') },
                    { "hitpoints",   new LevelMatrix(7, 11, '-') },
                    { "options",     new LevelMatrix(7, 11, '-') },
                    { "colors",      new LevelMatrix(7, 11, '?') },
                    { "connections", new LevelMatrix(7, 11, '-') }
                }
            }
        };

	}
}
