/*
 * Declares a computation of the maximum connection count from a list of gem clusters, plus two
 * settable connection counters.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IAdaptiveColorSpawning
    {
        int connectionsStart { get; set; }
        int connectionsAll { get; set; }

        int GetMaxConnections(List<GemCluster> gemClusters, bool useExtraConnections = false);
    }
}
