/*
 * Holds the configured worlds, replacing the whole list from a JSON node on each Update and
 * counting the active worlds on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Modules.Logging;
using Alsanor.Modules.Logging.Extensions;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    [Serializable]
    public class WorldConfig : IUpdateable, IWorldConfig
    {
        public IList<World> worlds { get; private set; }

        /// <summary>
        /// Recounted on every read, so it reflects isActive changes at once, at the cost of one
        /// pass over all worlds each time.
        /// </summary>
        public int amountActiveWorlds {
            get {
                var i = 0;
                foreach ( var world in worlds ) {
                    if ( world.isActive )
                        ++i;
                }

                return i;
            }
        }

        public WorldConfig()
        {
            worlds = new List<World>();
        }

        public void Update( JSONNode data )
        {
            worlds = data.ToList( dict => new World(dict), "{0}" );
        }
    }
}
