/*
 * Stores, per layer, one outgoing target index for each source index.
 */
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class Connections : IConnections
    {
        private IDictionary<LayerId, IDictionary<int, int>> _connectionMap = new Dictionary<LayerId, IDictionary<int, int>>();

        public Connections()
        {
            // Every layer gets its own empty map up front, so the lookups below never miss a layer
            // key.
            foreach (var layerId in EnumUtils.GetValues<LayerId>())
            {
                _connectionMap[layerId] = new Dictionary<int, int>();
            }
        }

        public void AddConnection(LayerId layerId, int from, int to)
        {
            // Overwrites an earlier connection from the same index, so each index has at most one
            // target per layer.
            _connectionMap[layerId][from] = to;
        }

        public int GetConnection(LayerId layerId, int index)
        {
            int to;
            if (_connectionMap[layerId].TryGetValue(index, out to))
            {
                return to;
            }

            // -1 means there is no connection from this index.
            return -1;
        }
    }
}
