/*
 * Component holding a custom list of SpawningItem entries for spawning.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama {
    public class SpawnItem : FuturamaComponent {
        public List<SpawningItem> customSpawningSet;
	}
}
