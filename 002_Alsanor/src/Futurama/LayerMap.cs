/*
 * Fixed lookup from the three LayerId values Fields, Items and Covers to lowercase names; Get
 * throws KeyNotFoundException for any other id.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class LayerMap : ILayerMap
    {
        private IDictionary<LayerId, string> _map = new Dictionary<LayerId, string>();
        
        public LayerMap()
        {
            _map[LayerId.Fields] = "fields";
            _map[LayerId.Items] = "items";
            _map[LayerId.Covers] = "covers";
        }
        
        public string Get(LayerId layerId)
        {
            return _map[layerId];
        }
    }
}
